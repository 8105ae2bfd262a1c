namespace RevitApiDLL.SectionAnalysis.Models.AnalysisResults;

using Autodesk.Revit.DB.Structure.StructuralSections;

using Newtonsoft.Json;

using RevitApiDLL.Resources;
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionAnalysis.Models.Profiles;

/// <summary>
/// The analyzed values as well as the Revit section name.
/// </summary>
/// <param name="revitSectionName">The Revit SectionName.</param>
/// <param name="shape">The shape of a Structural Section.</param>
[method: JsonConstructor]
public class StructuralAnalysisResult(string revitSectionName, StructuralSectionShape shape, ISectionProfile<SectionData> profile)
	: SuccessAnalysisResult<SectionData>(revitSectionName, profile)
{
	/// <summary>
	/// The shape of the section.
	/// </summary>
	public StructuralSectionShape Shape { get; } = shape;

	/// <summary>
	/// Localized display text; not serialized, so deserializing needs only the constructor
	/// arguments.
	/// </summary>
	[JsonIgnore]
	public override string DisplayTypeName => strings.AnalysisResultTypeName_Structural;
}
