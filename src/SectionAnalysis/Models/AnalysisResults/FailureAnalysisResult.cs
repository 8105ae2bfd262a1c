/*
 * Result used when no analyzer succeeds: it keeps only the Revit section name plus a localized
 * display name that JSON serialization skips.
 */
namespace RevitApiDLL.SectionAnalysis.Models.AnalysisResults;

using Newtonsoft.Json;

using RevitApiDLL.SectionAnalysis.Models.Profiles;

using static Resources.strings;

public sealed class FailureAnalysisResult(string revitSectionName) : ISectionAnalysisResult
{
	public string RevitSectionName { get; } = revitSectionName;

	[JsonIgnore]
	public string DisplayTypeName => AnalysisResultTypeName_Failure;
}
