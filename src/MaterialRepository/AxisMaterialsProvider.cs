/*
 * Answers queries on a list of AxisVM materials: the parameterless overload returns the whole
 * list, and the other overloads filter it by standard, by material type or by both.
 */
namespace RevitApiDLL.MaterialRepository;

/// <summary>
/// The materials of the AxisVM material library, filtered by standard and material type.
/// </summary>
public class AxisMaterialsProvider
{
    /// <summary>
    /// Kept as given, not copied; the filters are lazy Where calls that run when the result is
    /// enumerated.
    /// </summary>
    private readonly List<AxisMaterial> _fMaterials;

    public AxisMaterialsProvider(List<AxisMaterial> materials)
    {
        _fMaterials = materials;
    }

    public IEnumerable<AxisMaterial> GetMaterialsOf() => _fMaterials;

    public IEnumerable<AxisMaterial> GetMaterialsOf(AxisStandard standard) => _fMaterials.Where(m => m.Standard == standard);

    public IEnumerable<AxisMaterial> GetMaterialsOf(AxisMaterialType type) => _fMaterials.Where(m => m.TypeCode == type);

    public IEnumerable<AxisMaterial> GetMaterialsOf(AxisStandard standard, AxisMaterialType type) =>
        _fMaterials.Where(m => m.Standard == standard && m.TypeCode == type);
}
