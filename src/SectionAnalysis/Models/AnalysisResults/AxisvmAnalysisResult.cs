/*
 * Successful analysis result whose profile carries AXIS-VM section data; it adds only a localized
 * display name, which JSON serialization skips.
 */
namespace RevitApiDLL.SectionAnalysis.Models.AnalysisResults;

using Newtonsoft.Json;

using RevitApiDLL.Resources;
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionAnalysis.Models.Profiles;

public class AxisvmAnalysisResult(string revitSectionName, ISectionProfile<AxisvmSectionData> profile) : SuccessAnalysisResult<AxisvmSectionData>(revitSectionName, profile)
{
	[JsonIgnore]
	public override string DisplayTypeName => strings.AnalysisResultTypeName_Axisvm;
}
