using RevitApiDLL.Resources;
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionMapping.Interfaces;

namespace RevitApiDLL.SectionMapping.Presentation.Views.AnalysisResultViews
{
    /// <summary>
    /// Kind and Revit section name of a successful analysis, and the view of its profile.
    /// </summary>
    public class SuccessAnalysisResultView(IViewFactory viewFactory) : DataViewBase<ISuccessAnalysisResult<SectionData>>(viewFactory)
    {
        public override void Display(ISuccessAnalysisResult<SectionData> data)
        {
            AddTitle(data.DisplayTypeName);
            AddRow(strings.SecMap_MainFrom_lblSectionName, data.RevitSectionName);
            AddView(null, data.Profile);
        }
    }
}
