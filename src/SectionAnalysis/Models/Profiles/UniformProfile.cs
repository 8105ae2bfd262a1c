namespace RevitApiDLL.SectionAnalysis.Models.Profiles;

using Newtonsoft.Json;

using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;

/// <summary>
/// Represents a section with the same cross-section along its entire length.
/// </summary>
/// <typeparam name="TData">Type of section data.</typeparam>
[method: JsonConstructor]
public class UniformProfile<TData>(TData section) : IUniformProfile<TData> where TData : SectionData
{
	/// <summary>
	/// One section stands for the whole length.
	/// </summary>
	public TData Section { get; } = section;
	/// <summary>
	/// Constant false.
	/// </summary>
	public bool IsTapered => false;
}
