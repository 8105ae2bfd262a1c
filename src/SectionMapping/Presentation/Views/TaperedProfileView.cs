/*
 * Shows a tapered profile as a fixed "yes" row under the tapered caption, followed by the start
 * section and the end section, each as a titled nested view that the view factory creates.
 */
using RevitApiDLL.Resources;
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionAnalysis.Models.Profiles;
using RevitApiDLL.SectionMapping.Interfaces;

namespace RevitApiDLL.SectionMapping.Presentation.Views
{
    /// <summary>
    /// The start and end cross-sections of a tapered profile.
    /// </summary>
    public class TaperedProfileView(IViewFactory viewFactory) : DataViewBase<ITaperedProfile<SectionData>>(viewFactory)
    {
        public override void Display(ITaperedProfile<SectionData> data)
        {
            AddRow(strings.SecMap_MainFrom_lblIsTapered, strings.Common_Yes);
            AddView(strings.SecMap_MainFrom_lblStartParameters, data.StartSection);
            AddView(strings.SecMap_MainFrom_lblEndParameters, data.EndSection);
        }
    }
}
