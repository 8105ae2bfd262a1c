using RevitApiDLL.Resources;
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionMapping.Interfaces;

namespace RevitApiDLL.SectionMapping.Presentation.Views
{
    /// <summary>
    /// Section name, parameter grid and AxisVM properties of a cross-section imported from AxisVM.
    /// </summary>
    public class AxisvmSectionDataView(IViewFactory viewFactory) : DataViewBase<AxisvmSectionData>(viewFactory)
    {
        public override void Display(AxisvmSectionData data)
        {
            AddRow(strings.SecMap_MainFrom_lblSectionName, data.Dimensions.SectionName);
            AddView(null, data.Dimensions);
            AddView(strings.SecMap_AxisPropertiesVM, data.AxisReference);
        }
    }
}
