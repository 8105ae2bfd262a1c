/*
 * Settles a conflict between a floor-creating and a wall-creating strategy by the domain's slope:
 * below the threshold it picks the first floor strategy, otherwise the first wall strategy. It
 * applies only when both kinds are among the candidates; otherwise TryResolve returns null.
 */
using RevitApiDLL.DomainCreation.Data;
using RevitApiDLL.DomainCreation.Infrastructure.Transactions;
using RevitApiDLL.DomainCreation.Strategies.Abstractions;
using RevitApiDLL.DomainCreation.Utils.Comparison;
using System.Collections.Generic;
using System.Linq;

namespace RevitApiDLL.DomainCreation.Configuration.Rules
{
    public sealed class SlopeAngleBasedWallOrFloorRule : IConflictRule
    {
        private readonly double slopeAngleThreshold; // degrees

        public SlopeAngleBasedWallOrFloorRule(double slopeAngleThreshold = 45.0)
        {
            this.slopeAngleThreshold = slopeAngleThreshold;
        }

        /// <summary>
        /// The name includes the threshold, for example SlopeThreshold(45°).
        /// </summary>
        public string Name => $"SlopeThreshold({slopeAngleThreshold}°)";

        public bool AppliesTo(IReadOnlyList<IDomainCreatorStrategy> candidates, DomainData data)
        {
            return candidates.Any(IsFloor) && candidates.Any(IsWall);
        }

        public IDomainCreatorStrategy TryResolve(IReadOnlyList<IDomainCreatorStrategy> candidates, DomainData data)
        {
            if (!AppliesTo(candidates, data)) 
                return null;

            // The slope is converted from radians. With a threshold of 45, a 30° slope picks a
            // floor and a 60° slope picks a wall.
            var resolved = Comparators.AngleDegree.IsGreaterThan(slopeAngleThreshold, double.RadiansToDegrees(data.SlopeAngle))
                ? candidates.FirstOrDefault(IsFloor)
                : candidates.FirstOrDefault(IsWall);

            return resolved;
        }

        private bool IsFloor(IDomainCreatorStrategy strategy) => strategy.CreationTarget == ElementCreationTarget.Floor;
        private bool IsWall(IDomainCreatorStrategy strategy) => strategy.CreationTarget == ElementCreationTarget.Wall;
    }
}
