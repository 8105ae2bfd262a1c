/*
 * Produces LibraryMappingData automatically from an AxisvmAnalysisResult.
 */
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionMapping.Models;

namespace RevitApiDLL.SectionMapping.Interfaces;

public interface IAutoLibraryMappingService
{
    LibraryMappingData GenerateAutoLibraryMapping(AxisvmAnalysisResult analysisResult);
}
