namespace RevitApiDLL.SectionAnalysis.Models.CrossSectionData;

using Newtonsoft.Json;

/// <summary>
/// Represents section data of type Axisvm.
/// </summary>
[method: JsonConstructor]
public class AxisvmSectionData(
	RevitApiDLL.SectionAnalysis.Models.Parameters.SectionParameters dimensions,
	AxisvmSectionProperties axisReference) : SectionData(dimensions)
{
	/// <summary>
	/// Holds either the library or the parametric subtype of the properties.
	/// </summary>
	public AxisvmSectionProperties AxisReference { get; } = axisReference;
}
