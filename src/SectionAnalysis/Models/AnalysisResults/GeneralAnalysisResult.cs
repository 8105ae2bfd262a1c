namespace RevitApiDLL.SectionAnalysis.Models.AnalysisResults;

using Newtonsoft.Json;

using RevitApiDLL.Resources;
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionAnalysis.Models.Profiles;

/// <summary>
/// Represents the result of analysis using a section defined by general dimensions.
/// </summary>
public class GeneralAnalysisResult(string revitSectionName, ISectionProfile<SectionData> profile) : SuccessAnalysisResult<SectionData>(revitSectionName, profile)
{
	/// <summary>
	/// Localized display text, resolved at read time and never serialized.
	/// </summary>
	[JsonIgnore]
	public override string DisplayTypeName => strings.AnalysisResultTypeName_General;
}
