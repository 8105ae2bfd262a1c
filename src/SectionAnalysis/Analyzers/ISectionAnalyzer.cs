/*
 * Analyzes the section of a Revit FamilyInstance and returns an ISectionAnalysisResult.
 */
using Autodesk.Revit.DB;
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;

namespace RevitApiDLL.SectionAnalysis.Analyzers;

public interface ISectionAnalyzer
{
    ISectionAnalysisResult Analyze(FamilyInstance familyInstance);
}
