namespace RevitApiDLL.SectionAnalysis.Models.CrossSectionData;


using Newtonsoft.Json;

using RevitApiDLL.SectionAnalysis.Models.Parameters;

/// <summary>
/// Base section data holding dimensional parameters.
/// </summary>
[method: JsonConstructor]
public class SectionData(SectionParameters dimensions)
{
	/// <summary>
	/// Base data type; profiles and results constrain their data to this class.
	/// </summary>
	public SectionParameters Dimensions { get; } = dimensions;
}
