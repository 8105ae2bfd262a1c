/*
 * Finds or creates a FloorType that matches a material and thickness. It takes an
 * IRevitWriteContext so that creating a type can modify the document.
 */
using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Infrastructure.Transactions;

namespace RevitApiDLL.DomainCreation.Infrastructure.Resolvers;

public interface IFloorTypeResolver
{
    FloorType GetOrCreateByMaterialAndThickness(IRevitWriteContext ctx, Material material, double thickness);
}
