/*
 * Shows one cross-section as a section-name row followed by a nested view of its dimensions, which
 * the view factory creates.
 */
using RevitApiDLL.Resources;
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionMapping.Interfaces;

namespace RevitApiDLL.SectionMapping.Presentation.Views
{
    /// <summary>
    /// Section name and parameter grid of one cross-section.
    /// </summary>
    public class SectionDataView(IViewFactory viewFactory) : DataViewBase<SectionData>(viewFactory)
    {
        public override void Display(SectionData data)
        {
            AddRow(strings.SecMap_MainFrom_lblSectionName, data.Dimensions.SectionName);
            AddView(null, data.Dimensions);
        }
    }
}
