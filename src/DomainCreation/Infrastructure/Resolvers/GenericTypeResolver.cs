using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Infrastructure.Transactions;

namespace RevitApiDLL.DomainCreation.Infrastructure.Resolvers;

/// <summary>
/// Template-method base class for resolving or creating Revit element types
/// (<see cref="WallType"/>, <see cref="FloorType"/>, …) that are built from a
/// single <see cref="Material"/> and a thickness.
///
/// <para>
/// All sub-types share the same naming convention, the same probe-then-duplicate
/// fallback logic, and the same single-structural-layer construction path —
/// only the element-type group needs a per-category hook
/// (<see cref="ElementTypeGroup"/>).
/// </para>
/// </summary>
/// <typeparam name="T">Concrete Revit element-type kind (e.g. <see cref="WallType"/>).</typeparam>
internal abstract class GenericTypeResolver<T> where T : HostObjAttributes
{
    /// <summary>
    /// The Revit <see cref="ElementTypeGroup"/> used to look up the default
    /// element type when a fresh type must be duplicated. For walls this is
    /// <see cref="ElementTypeGroup.WallType"/>; for floors it is
    /// <see cref="ElementTypeGroup.FloorType"/>.
    /// </summary>
    protected abstract ElementTypeGroup TypeGroup { get; }

    /// <summary>
    /// Returns an existing <typeparamref name="T"/> whose name matches the
    /// resolver's composite naming convention, or — if none is found —
    /// duplicates the document's default element type, assigns it the given
    /// material across a single structural layer of the given thickness, and
    /// returns it.
    /// </summary>
    /// <param name="ctx">Active write context that owns the transaction.</param>
    /// <param name="material">Material to use for the type's structural layer.</param>
    /// <param name="thickness">Layer thickness in feet (Revit internal units).</param>
    /// <returns>The resolved or freshly created element type.</returns>
    /// <remarks>Caller must hold an open transaction via <paramref name="ctx"/>.</remarks>
    /// <exception cref="InvalidOperationException">
    /// The concrete default type could not be located, duplicated, or its
    /// compound structure modified — typically because the document is
    /// malformed or the API rejected the operation.
    /// </exception>
    protected T GetOrCreate(IRevitWriteContext ctx, Material material, double thickness)
    {
        Document doc = ctx.Document;

        // The name carries the thickness in millimetres rounded to two decimals. Example: 0.5 ft
        // gives 152.40 mm, so a wall type becomes "WallType_<material name>_152.40mm". Thicknesses
        // that round to the same value share one type.
        double thicknessInMm = UnitUtils.ConvertFromInternalUnits(thickness, UnitTypeId.Millimeters);
        string typeName = $"{typeof(T).Name}_{material.Name}_{thicknessInMm:0.00}mm";

        // Matching is case-insensitive and by name only. An existing type is returned as found, so
        // its layers are neither checked nor rewritten.
        T? existing = new FilteredElementCollector(doc).OfClass(typeof(T)).Cast<T>().FirstOrDefault(t => t.Name.Equals(typeName, StringComparison.OrdinalIgnoreCase));
        if (existing is not null)
        {
            return existing;
        }

        // The cast yields null when the default id is invalid or points to another class; both
        // cases end in the exception below.
        var defaultElement = doc.GetElement(doc.GetDefaultElementTypeId(TypeGroup)) as T;
        if (defaultElement is null)
        {
            throw new InvalidOperationException(
                $"Could not find a default {typeof(T).Name} for group \"{TypeGroup}\".");
        }

        // Duplicating creates an element, which needs the open transaction held through ctx. The
        // default type itself is left unchanged.
        var newType = defaultElement.Duplicate(typeName) as T;
        if (newType is null)
        {
            throw new InvalidOperationException(
                $"Failed to duplicate {typeof(T).Name} as \"{typeName}\".");
        }

        ApplySingleStructuralLayer(newType, material, thickness);

        return newType;
    }

    /// <summary>
    /// Replaces whatever compound-structure layers are on <paramref name="type"/>
    /// with a single structural layer of the given material and thickness.
    /// </summary>
    private void ApplySingleStructuralLayer(HostObjAttributes type, Material material, double thickness)
    {
        CompoundStructure cs = type.GetCompoundStructure()
            ?? throw new InvalidOperationException(
                $"Type \"{type.Name}\" has no CompoundStructure.");

        var singleLayer = new CompoundStructureLayer(
            thickness,
            MaterialFunctionAssignment.Structure,
            material.Id);

        // Layers are replaced, not appended, so every layer inherited from the default type is
        // dropped.
        cs.SetLayers(new List<CompoundStructureLayer> { singleLayer });
        type.SetCompoundStructure(cs);
    }
}
