using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Infrastructure.Transactions;

namespace RevitApiDLL.DomainCreation.Infrastructure.Resolvers;

/// <summary>
/// Default-type resolver for Floors. Probes existing <see cref="FloorType"/>
/// elements; otherwise duplicates the document's default with the given
/// material and thickness in a single structural layer.
/// </summary>
internal sealed class FloorTypeResolver : GenericTypeResolver<FloorType>, IFloorTypeResolver
{
    /// <summary>
    /// Chooses the document default that is duplicated when no floor type named for this material
    /// and thickness exists yet.
    /// </summary>
    protected override ElementTypeGroup TypeGroup => ElementTypeGroup.FloorType;

    public FloorType GetOrCreateByMaterialAndThickness(
        IRevitWriteContext ctx, Material material, double thickness)
    {
        return GetOrCreate(ctx, material, thickness);
    }
}
