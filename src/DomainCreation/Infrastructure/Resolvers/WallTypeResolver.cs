using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Infrastructure.Transactions;

namespace RevitApiDLL.DomainCreation.Infrastructure.Resolvers;

/// <summary>
/// Default-type resolver for Walls. Probes existing <see cref="WallType"/>
/// elements; otherwise duplicates the document's default wall type with the
/// given material and thickness in a single structural layer.
/// </summary>
internal sealed class WallTypeResolver : GenericTypeResolver<WallType>, IWallTypeResolver
{
    /// <summary>
    /// Chooses the document default that is duplicated when no wall type named for this material
    /// and thickness exists yet.
    /// </summary>
    protected override ElementTypeGroup TypeGroup => ElementTypeGroup.WallType;

    public WallType GetOrCreateByMaterialAndThickness(
        IRevitWriteContext ctx, Material material, double thickness)
    {
        return GetOrCreate(ctx, material, thickness);
    }
}
