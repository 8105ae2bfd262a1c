/*
 * Fills a detail view with the AxisVM section name, the library table file name for a library
 * section, and the area and three moments of inertia as caption-value rows, each value formatted
 * by an extension method to match its mm² or mm⁴ caption.
 */
using RevitApiDLL.Resources;
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Services;

namespace RevitApiDLL.SectionMapping.Presentation.Views
{
    /// <summary>
    /// AxisVM section name, library table (for a library section) and cross-section properties.
    /// </summary>
    public class AxisvmSectionPropertiesView(IViewFactory viewFactory) : DataViewBase<AxisvmSectionProperties>(viewFactory)
    {
        public override void Display(AxisvmSectionProperties data)
        {
            AddRow(strings.SecMap_MainFrom_lblSectionName, data.AxisSectionName);
            // Only library sections carry a table file name, so other sections get no table row.
            if (data is AxisvmLibrarySectionProperties libraryProperties)
                AddRow(strings.SecMap_SecTableVM_TableName, libraryProperties.AxisTableFileName);
            AddRow("A [mm²]", data.Ax.SqrMetersToSqrMillimetersString());
            AddRow("Ix [mm⁴]", data.Ix.Meters4ToMillimeters4String());
            AddRow("Iy [mm⁴]", data.Iy.Meters4ToMillimeters4String());
            AddRow("Iz [mm⁴]", data.Iz.Meters4ToMillimeters4String());
        }
    }
}
