/*
 * Excludes a strategy that creates floors when the domain's slope exceeds a limit; strategies with
 * any other creation target are never excluded by this rule.
 */
using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Data;
using RevitApiDLL.DomainCreation.Strategies.Abstractions;
using RevitApiDLL.DomainCreation.Utils.Comparison;

namespace RevitApiDLL.DomainCreation.Configuration.Rules;

public sealed class MaxSlopeAngleFloorExclusionRule : IExclusionRule
{
  /// <summary>
  /// Stored in radians to match the AngleRadian comparison in ShouldExclude.
  /// </summary>
  private readonly double maxSlopeAngle;

  public MaxSlopeAngleFloorExclusionRule( double maxSlopeAngleDegrees = 45.0 )
    => maxSlopeAngle = double.DegreesToRadians( maxSlopeAngleDegrees );

  /// <summary>
  /// With the default limit this reads MaxFloorSlope(45°).
  /// </summary>
  public string Name => $"MaxFloorSlope({double.RadiansToDegrees( maxSlopeAngle ):F0}°)";

  public bool ShouldExclude( IDomainCreatorStrategy strategy, DomainData data )
    => strategy.CreationTarget == ElementCreationTarget.Floor && Comparators.AngleRadian.IsGreaterThan( data.SlopeAngle, maxSlopeAngle );
}
