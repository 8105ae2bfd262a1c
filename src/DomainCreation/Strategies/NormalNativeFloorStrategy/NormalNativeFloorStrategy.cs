using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Data;
using RevitApiDLL.DomainCreation.Infrastructure.Resolvers;
using RevitApiDLL.DomainCreation.Infrastructure.Transactions;
using RevitApiDLL.DomainCreation.Strategies.Abstractions;
using RevitApiDLL.DomainCreation.Utils.Comparison;
using System;
using System.Linq;

namespace RevitApiDLL.DomainCreation.Strategies.NormalNativeFloorStrategy;

/// <summary>
/// Creates a native Revit floor from a Normal domain that is not vertical, has constant thickness,
/// and has either no eccentricity or a constant one.
/// </summary>
public sealed class NormalNativeFloorStrategy : IDomainCreatorStrategy
{
    private readonly IFloorGeometryResolver geometryResolver;
    private readonly ILevelResolver levelResolver;
    private readonly IMaterialResolver materialResolver;
    // Since the slope angle is non-zero, the type of the floor will be different form the default ones
    // between different materials AND THICKNESSES
    // See: https://forums.autodesk.com/t5/revit-api-forum/weird-empty-floor-type-produced-by-api/m-p/14142278
    // So the FloorType resolver handles the relation between materials: each material has its own different floor type with different thicknesses
    private readonly IFloorTypeResolver floorTypeResolver;

    public NormalNativeFloorStrategy(
        IFloorGeometryResolver geometryResolver,
        ILevelResolver levelResolver,
        IMaterialResolver materialResolver,
        IFloorTypeResolver floorTypeResolver)
    {
        this.geometryResolver = geometryResolver ?? throw new ArgumentNullException(nameof(geometryResolver));
        this.levelResolver = levelResolver ?? throw new ArgumentNullException(nameof(levelResolver));
        this.materialResolver = materialResolver ?? throw new ArgumentNullException(nameof(materialResolver));
        this.floorTypeResolver = floorTypeResolver ?? throw new ArgumentNullException(nameof(floorTypeResolver));
    }

    public string Name => "NormalNativeFloorStrategy";

    public StrategyTier Tier => StrategyTier.Native;

    public ElementCreationTarget CreationTarget => ElementCreationTarget.Floor;

    public bool CanHandle(DomainData data)
    {
        if (data.Type is not DomainType.Normal)
        {
            return false;
        }

        // Vertical ones should be handled by the wall strategy
        if (Comparators.AngleRadian.IsEqual(data.SlopeAngle, double.DegreesToRadians(90)))
        {
            return false;
        }

        // Here we dont want to handle the cases for varying thicknesses
        // https://forums.autodesk.com/t5/revit-api-forum/cannot-reach-upper-side-wo-non-horizontal-profile/m-p/13146498
        // https://www.axis-vm.com/help_eng/topic/AxisVmHelp2025.htm#!KI/10/SK_14_SK_MW_-_Wall_slab.htm
        if (data.ThicknessType is not ThicknessType.Constant)
        {
            return false;
        }

        // Only no eccentricity or a constant eccentricity is supported
        // https://www.axis-vm.com/help_eng/topic/AxisVmHelp2025.htm#!KI/10/SK_14_SK_MW_-_Wall_slab.htm
        if (data.EccentricityType is not EccentricityType.NoEccentricity and not EccentricityType.Constant)
        {
            return false;
        }

        return true;
    }

    public Element Execute(IRevitWorkflowContext ctx, DomainData data)
    {
        // The check is repeated here so a call that skips the selector fails before anything is
        // written to the document.
        if (!CanHandle(data))
        {
            throw new InvalidOperationException($"{Name} cannot handle the given data. Selector should have filtered this out.");
        }

        // Geometry, level and material are resolved before the transaction, so a failure in any of
        // them leaves the document untouched.
        var geometry = geometryResolver.Resolve(data);
        // The level is picked from the vertically compensated origin, not the raw local origin.
        var (level, offsetFromLevel) = levelResolver.GetLevelAndOffsetFor(geometry.PlacementOrigin.Z);
        var material = materialResolver.Resolve(data.MaterialIndex);

        return ctx.Execute<Element>("Create Native Revit Floor from AXISVM", writeCtx =>
        {
            // The type is resolved inside the write context because a new floor type may have to
            // be created for this material and thickness pair.
            var type = floorTypeResolver.GetOrCreateByMaterialAndThickness(writeCtx, material, data.Thickness.Value1);

            // The true argument marks the floor as structural. A null slope arrow produces a flat
            // floor.
            var revitFloor = Floor.Create(
                ctx.Document,
                geometry.HorizontalProfile,
                type.Id,
                level.Id,
                true,
                geometry.SlopeArrow,
                geometry.SlopeRatio);

            // Floor.Create takes no offset, so the offset from the chosen level is set on the
            // created element afterwards.
            revitFloor.get_Parameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM).Set(offsetFromLevel);

            return revitFloor;
        });
    }
}
