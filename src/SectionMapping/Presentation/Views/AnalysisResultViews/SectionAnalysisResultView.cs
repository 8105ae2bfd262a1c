using RevitApiDLL.Resources;
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionMapping.Interfaces;

namespace RevitApiDLL.SectionMapping.Presentation.Views.AnalysisResultViews
{
    /// <summary>
    /// Kind and Revit section name of an analysis result without section data (e.g. a failed analysis).
    /// </summary>
    public class SectionAnalysisResultView(IViewFactory viewFactory) : DataViewBase<ISectionAnalysisResult>(viewFactory)
    {
        public override void Display(ISectionAnalysisResult data)
        {
            AddTitle(data.DisplayTypeName);
            AddRow(strings.SecMap_MainFrom_lblSectionName, data.RevitSectionName);
        }
    }
}
