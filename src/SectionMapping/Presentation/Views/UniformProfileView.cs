/*
 * Shows a uniform profile as its single section in one nested view under the parameters title,
 * with no tapered row.
 */
using RevitApiDLL.Resources;
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionAnalysis.Models.Profiles;
using RevitApiDLL.SectionMapping.Interfaces;

namespace RevitApiDLL.SectionMapping.Presentation.Views
{
    /// <summary>
    /// The one cross-section of a uniform profile.
    /// </summary>
    public class UniformProfileView(IViewFactory viewFactory) : DataViewBase<IUniformProfile<SectionData>>(viewFactory)
    {
        public override void Display(IUniformProfile<SectionData> data)
        {
            AddView(strings.SecMap_MainFrom_lblParameters, data.Section);
        }
    }
}
