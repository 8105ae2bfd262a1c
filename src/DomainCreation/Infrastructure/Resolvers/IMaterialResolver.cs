/*
 * Maps an AxisVM material index to a Revit Material.
 */
using Autodesk.Revit.DB;

namespace RevitApiDLL.DomainCreation.Infrastructure.Resolvers;

public interface IMaterialResolver
{
    Material Resolve(int axisVmMaterialIndex);
}
