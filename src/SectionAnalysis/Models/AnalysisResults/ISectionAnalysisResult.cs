/*
 * Base analysis result that exposes the Revit section name.
 */
using Newtonsoft.Json;

namespace RevitApiDLL.SectionAnalysis.Models.AnalysisResults;

public interface ISectionAnalysisResult
{
    public string RevitSectionName { get; }

    /// <summary>
    /// JsonIgnore keeps the display name out of Json.NET serialization.
    /// </summary>
    [JsonIgnore]
    public string DisplayTypeName { get; }
}
