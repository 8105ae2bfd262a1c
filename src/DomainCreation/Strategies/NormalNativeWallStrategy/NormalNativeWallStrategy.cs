/*
 * Builds a native structural Revit wall for a region whose data describes a vertical plate of
 * constant thickness. CanHandle decides eligibility, and Execute checks it again. Execute resolves
 * the geometry, the material and the base and top levels before it opens the write context. Inside
 * that context it gets a wall type for the material and thickness, creates the wall from the
 * profile, and sets its level constraints and optional slant.
 */
namespace RevitApiDLL.DomainCreation.Strategies.NormalNativeWallStrategy;

using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using RevitApiDLL.DomainCreation.Data;
using RevitApiDLL.DomainCreation.Strategies.Abstractions;
using RevitApiDLL.DomainCreation.Infrastructure.Transactions;
using RevitApiDLL.DomainCreation.Infrastructure.Resolvers;
using RevitApiDLL.DomainCreation.Utils.Comparison;

public class NormalNativeWallStrategy: IDomainCreatorStrategy
{
    private readonly IWallGeometryResolver geometryResolver;
    private readonly IMaterialResolver materialResolver;
    private readonly ILevelResolver levelResolver;
    private readonly IWallTypeResolver typeResolver;
    public string Name => nameof(NormalNativeWallStrategy);
    public StrategyTier Tier => StrategyTier.Native;
    public ElementCreationTarget CreationTarget => ElementCreationTarget.Wall;

    public NormalNativeWallStrategy(
        IWallGeometryResolver geometryResolver,
        IMaterialResolver materialResolver,
        ILevelResolver levelResolver,
        IWallTypeResolver typeResolver)
    {
        this.geometryResolver = geometryResolver;
        this.materialResolver = materialResolver;
        this.levelResolver = levelResolver;
        this.typeResolver = typeResolver;
    }

    /// <summary>
    /// Accepts only Normal domains with Constant thickness, no or constant eccentricity, and a
    /// slope angle equal to 90° within the AngleRadian tolerance of 0.01°. Any other combination
    /// returns false.
    /// </summary>
    public bool CanHandle(DomainData data)
    {
        if (data.Type != DomainType.Normal)
            return false;

        if (Comparators.AngleRadian.IsEqual(data.SlopeAngle, double.DegreesToRadians(0)))
            return false;

        if (data.ThicknessType != ThicknessType.Constant)
            return false;

        if (data.EccentricityType != EccentricityType.NoEccentricity &&
            data.EccentricityType != EccentricityType.Constant)
            return false;

        if (!Comparators.AngleRadian.IsEqual(data.SlopeAngle, double.DegreesToRadians(90)))
            return false;

        return true;
    }

    public Element Execute(IRevitWorkflowContext ctx, DomainData data)
    {
        // Guards against direct calls that bypass StrategySelector, which only returns strategies
        // whose CanHandle returned true.
        if (!CanHandle(data))
            throw new InvalidOperationException($"{Name} cannot handle the given data. Selector should have filtered this out.");

        var geometry = geometryResolver.Resolve(data);
        var material = materialResolver.Resolve(data.MaterialIndex);

        // Base and top are each resolved from the lowest and highest Z of the resolved geometry,
        // as a level plus an offset from it. This happens before the write context is opened.
        var (bottomLevel, bottomOffsetFromLevel) =
            levelResolver.GetLevelAndOffsetFor(geometry.LowestPoint.Z);

        var (topLevel, topOffsetFromLevel) =
            levelResolver.GetLevelAndOffsetFor(geometry.HighestPoint.Z);

        return ctx.Execute("Create Native Revit Wall from AXISVM", writeCtx =>
        {
            // The wall type is fetched or created inside the write context because it may add a
            // type to the document. Thickness.Value1 is used as the single constant thickness.
            var wallType = typeResolver.GetOrCreateByMaterialAndThickness(writeCtx, material, data.Thickness.Value1);

            Wall wal = Wall.Create(
                ctx.Document,
                geometry.Profile,
                wallType.Id,
                bottomLevel.Id,
                structural: true,
                geometry.Normal);

            // Joins are disallowed at both ends (0 and 1), so Revit does not auto-join this wall
            // with its neighbours.
            WallUtils.DisallowWallJoinAtEnd(wal, 0);
            WallUtils.DisallowWallJoinAtEnd(wal, 1);

            // Set Base and Top constraints 
            wal.GetParameter(ParameterTypeId.WallBaseOffset).Set(bottomOffsetFromLevel);
            // Setting WallHeightType to the top level ties the wall top to that level, so the
            // WallTopOffset written next is measured from it.
            wal.GetParameter(ParameterTypeId.WallHeightType).Set(topLevel.Id);
            wal.GetParameter(ParameterTypeId.WallTopOffset).Set(topOffsetFromLevel);

            // Only a non-zero SalntAngle, compared within the 0.01° angular tolerance, switches
            // the cross section to single slanted. The cross section is set first so that the
            // slant angle parameter applies.
            if (!Comparators.AngleRadian.IsEqual(geometry.SalntAngle, 0))
            {
                wal.CrossSection = WallCrossSection.SingleSlanted;
                wal.GetParameter(ParameterTypeId.WallSingleSlantAngleFromVertical).Set(geometry.SalntAngle);
            }

            return wal;
        });
    }
}
