using RevitApiDLL.Resources;
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionMapping.Interfaces;

namespace RevitApiDLL.SectionMapping.Presentation.Views.AnalysisResultViews
{
    /// <summary>
    /// Revit section name and structural section shape of a Revit structural section, and the view of its profile.
    /// </summary>
    public class StructuralAnalysisResultView(IViewFactory viewFactory) : DataViewBase<StructuralAnalysisResult>(viewFactory)
    {
        public override void Display(StructuralAnalysisResult data)
        {
            AddTitle(data.DisplayTypeName);
            AddRow(strings.SecMap_MainFrom_lblSectionName, data.RevitSectionName);
            AddRow(strings.SecMap_MainFrom_lblStructuralSectionShape, data.Shape.ToString());
            AddView(null, data.Profile);
        }
    }
}
