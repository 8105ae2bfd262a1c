using System.Collections.Generic;

namespace AXISVM_SectionLibraryExporter.Models
{
    /// <summary>
    /// The AxisVM section library as read from AxisvmSectionLibrary.json.
    /// </summary>
    public class SectionLibrary
    {
        public LibraryVersion Version { get; set; }
        public List<SectionShapeGroup> SectionShapeGroups { get; set; }
    }
}
