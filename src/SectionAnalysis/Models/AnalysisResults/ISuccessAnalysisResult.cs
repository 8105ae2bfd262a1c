/*
 * Successful analysis result that carries a profile of TData sections plus the start dimensions.
 */
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionAnalysis.Models.Parameters;
using RevitApiDLL.SectionAnalysis.Models.Profiles;

namespace RevitApiDLL.SectionAnalysis.Models.AnalysisResults;

/// <summary>
/// TData is covariant (out), so a result typed with a derived SectionData converts to one typed
/// with its base.
/// </summary>
public interface ISuccessAnalysisResult<out TData> : ISectionAnalysisResult
    where TData : SectionData
{
    ISectionProfile<TData> Profile { get; }
    SectionParameters StartDimensions { get; }
}
