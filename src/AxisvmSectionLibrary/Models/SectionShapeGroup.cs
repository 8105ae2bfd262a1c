using System.Collections.Generic;
using AXISVM_SectionLibraryExporter.Models.Enums;

namespace AXISVM_SectionLibraryExporter.Models
{
    /// <summary>
    /// The section tables of one cross-section shape.
    /// </summary>
    public class SectionShapeGroup
    {
        public CrossSectionShape Shape { get; set; }
        public Dictionary<SupportedLanguage, string> LocalizedNames { get; set; }
        public List<SectionTable> SectionTables { get; set; }
    }
}
