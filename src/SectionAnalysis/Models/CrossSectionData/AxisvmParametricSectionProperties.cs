namespace RevitApiDLL.SectionAnalysis.Models.CrossSectionData;

using Newtonsoft.Json;

/// <summary>
/// Section properties calculated from parametric AXIS-VM section geometry.
/// </summary>
public sealed class AxisvmParametricSectionProperties : AxisvmSectionProperties
{
	/// <summary>
	/// Has no table file name; a null section name is still rejected by the base constructor.
	/// </summary>
	[JsonConstructor]
	public AxisvmParametricSectionProperties(
		string axisSectionName,
		double ax,
		double ix,
		double iy,
		double iz)
		: base(axisSectionName, ax, ix, iy, iz) { }
}
