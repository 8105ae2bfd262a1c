/*
 * Generates AutoParametricMappingData from a StructuralAnalysisResult.
 */
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionMapping.Models;

namespace RevitApiDLL.SectionMapping.Interfaces;

public interface IAutoParametricMappingService
{
    AutoParametricMappingData GenerateAutoMapping(StructuralAnalysisResult analysisResult);
}
