/*
 * Creates a Revit analytical panel for a domain and links it to a physical element that already
 * exists. The profile, material and floor-or-wall decision are worked out before the write step.
 * Every document change happens inside one ctx.Execute call: creating the panel, setting its
 * properties, adding one opening per hole and adding the analytical-to-physical association. That
 * call's result is returned. The slope limit matters only when the target is Unrestricted.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using RevitApiDLL.DomainCreation.Data;
using RevitApiDLL.DomainCreation.Infrastructure.Resolvers;
using RevitApiDLL.DomainCreation.Infrastructure.Transactions;
using RevitApiDLL.DomainCreation.Strategies.Abstractions;

namespace RevitApiDLL.DomainCreation.AnalyticalModelCreation
{
    public class DomainAnalyticalAttacher : IDomainAnalyticalAttacher
    {
        private const AnalyticalStructuralRole FloorStructuralRole = (AnalyticalStructuralRole)5;
        private const AnalyticalStructuralRole WallStructuralRole = (AnalyticalStructuralRole)6;

        private const AnalyzeAs FoundationAnalyzeAs = (AnalyzeAs)5;
        private const AnalyzeAs FloorAnalyzeAs = (AnalyzeAs)9;
        private const AnalyzeAs WallAnalyzeAs = (AnalyzeAs)10;

        private readonly IAnalyticalProfileResolver profileResolver;
        private readonly IMaterialResolver materialResolver;
        /// <summary>
        /// Given in degrees and checked to lie in 0..90.
        /// </summary>
        private readonly double maxSlopeAngleDegrees;

        public DomainAnalyticalAttacher(
            IAnalyticalProfileResolver profileResolver,
            IMaterialResolver materialResolver,
            double maxSlopeAngleDegrees = 45.0)
        {
            this.profileResolver = profileResolver ?? throw new ArgumentNullException(nameof(profileResolver));
            this.materialResolver = materialResolver ?? throw new ArgumentNullException(nameof(materialResolver));

            if (maxSlopeAngleDegrees < 0 || maxSlopeAngleDegrees > 90)
                throw new ArgumentOutOfRangeException(nameof(maxSlopeAngleDegrees), maxSlopeAngleDegrees, "Maximum slope angle must be between 0 and 90 degrees.");

            this.maxSlopeAngleDegrees = maxSlopeAngleDegrees;
        }

        public AnalyticalPanel CreateAndAttach(IRevitWorkflowContext ctx, DomainData data, Element physical, ElementCreationTarget targetType)
        {
            ArgumentNullException.ThrowIfNull(ctx);
            ArgumentNullException.ThrowIfNull(data);
            ArgumentNullException.ThrowIfNull(physical);

            // Profile and material are resolved first, so a failure there throws before any write
            // step starts.
            var profile = profileResolver.Resolve(data);
            var material = materialResolver.Resolve(data.MaterialIndex);
            // SlopeAngle is in radians. For an Unrestricted target, 0.5 rad is about 28.6°, which
            // gives a floor under the default 45° limit.
            var toFloor = IsFloor(targetType, double.RadiansToDegrees(data.SlopeAngle));

            AnalyticalStructuralRole role = toFloor
                ? FloorStructuralRole
                : WallStructuralRole;

            // A foundation domain gets FoundationAnalyzeAs whether it becomes a floor or a wall.
            AnalyzeAs analyzeAs = toFloor
                ? MapFloor(data.IsFoundation)
                : MapWall(data.IsFoundation);

            var analyticalPanel = ctx.Execute("Create analytical representation", writeCtx =>
            {
                var analyticalPanel = AnalyticalPanel.Create(writeCtx.Document, profile.BoundaryGlobal);

                analyticalPanel.StructuralRole = role;
                analyticalPanel.AnalyzeAs = analyzeAs;

                // The panel receives only Value1 of the three-point thickness.
                if (data.ThicknessType != 0)
                {
                    analyticalPanel.Thickness = data.Thickness.Value1;
                }
                else
                {
                    analyticalPanel.Thickness = data.Thickness.Value1;
                }

                analyticalPanel.MaterialId = material.Id;

                // Each hole becomes its own opening tied to the new panel's Id, so the panel has
                // to be created first.
                foreach (var hole in profile.HolesGlobal)
                {
                    AnalyticalOpening.Create(writeCtx.Document, hole, analyticalPanel.Id);
                }

                // Pairs the new analytical panel with the physical element passed in.
                var association = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(writeCtx.Document);
                association.AddAssociation(analyticalPanel.Id, physical.Id);

                return analyticalPanel;
            });

            return analyticalPanel;
        }

        private bool IsFloor(ElementCreationTarget target, double slopeDeg)
        {
            // Floor and Wall targets are fixed. Unrestricted compares inclusively, so exactly the
            // limit gives a floor. Any other target throws.
            return target switch
            {
                ElementCreationTarget.Floor => true,
                ElementCreationTarget.Wall => false,
                ElementCreationTarget.Unrestricted => slopeDeg <= maxSlopeAngleDegrees,
                _ => throw new ArgumentOutOfRangeException(nameof(target), target, "No analytical settings defined for this ElementCreationTarget.")
            };
        }

        private AnalyzeAs MapFloor(bool isFoundation) =>
            isFoundation
                ? FoundationAnalyzeAs
                : FloorAnalyzeAs;

        private AnalyzeAs MapWall(bool isFoundation) =>
            isFoundation
                ? FoundationAnalyzeAs
                : WallAnalyzeAs;
    }
}
