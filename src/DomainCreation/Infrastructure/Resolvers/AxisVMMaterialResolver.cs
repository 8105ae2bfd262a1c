using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Exceptions;

namespace RevitApiDLL.DomainCreation.Infrastructure.Resolvers;

/// <summary>
/// Resolves <see cref="IMaterialResolver"/> lookups by binding a project-side
/// material index through <see cref="ImportFromAxis.GetMaterialByAnyagindex"/>
/// to a Revit <see cref="Material"/> element on the active document.
/// </summary>
public sealed class AxisVMMaterialResolver : IMaterialResolver
{
    private readonly ImportFromAxis import;

    public AxisVMMaterialResolver(ImportFromAxis import)
    {
        // A missing import fails here at construction rather than on the first Resolve call.
        this.import = import ?? throw new ArgumentNullException(nameof(import));
    }

    /// <inheritdoc/>
    /// <exception cref="MissingProjectDataException">
    /// No Revit material is bound to <paramref name="axisVmMaterialIndex"/>, or
    /// the bound <see cref="ElementId"/> does not resolve to a
    /// <see cref="Material"/> in the active document.
    /// </exception>
    public Material Resolve(int axisVmMaterialIndex)
    {
        ElementId materialId = import.GetMaterialByAnyagindex(axisVmMaterialIndex);
        // A null id and InvalidElementId both mean no binding, and both raise the same exception
        // type, so callers handle one case.
        if (materialId is null || materialId == ElementId.InvalidElementId)
        {
            throw new MissingProjectDataException(
                $"No Revit material is bound to AXISVM material index {axisVmMaterialIndex}.",
                nameof(AxisVMMaterialResolver));
        }

        // The pattern fails both when the id resolves to nothing and when it resolves to an
        // element that is not a Material.
        if (import.FActiveDocument.GetElement(materialId) is not Material material)
        {
            throw new MissingProjectDataException(
                $"AXISVM material index {axisVmMaterialIndex} resolved to ElementId {materialId} " +
                $"but the document has no Material with that id.",
                nameof(AxisVMMaterialResolver));
        }

        return material;
    }
}
