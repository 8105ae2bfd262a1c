namespace RevitApiDLL.SectionAnalysis.Models.Profiles;

using Newtonsoft.Json;

using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;

/// <summary>
/// Represents a tapered section with distinct start and end cross-sections.
/// </summary>
/// <typeparam name="TData">Type of section data at both ends.</typeparam>
[method: JsonConstructor]
public class TaperedProfile<TData>(TData startSection, TData endSection) : ITaperedProfile<TData> where TData : SectionData
{
	/// <summary>
	/// Both ends share the same data type, so start and end can be compared field by field.
	/// </summary>
	public TData StartSection { get; } = startSection;
	public TData EndSection { get; } = endSection;

	/// <summary>
	/// Constant true; the two end sections are held separately.
	/// </summary>
	public bool IsTapered => true;
}
