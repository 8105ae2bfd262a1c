/*
 * Holds one section table read as part of SectionLibrary, with its display names keyed by
 * SupportedLanguage and the cross-sections it lists under one shape.
 */
using System.Collections.Generic;
using AXISVM_SectionLibraryExporter.Models.Enums;

namespace AXISVM_SectionLibraryExporter.Models
{
    /// <summary>
    /// One table (file) of the AxisVM section library.
    /// </summary>
    public class SectionTable
    {
        public string TableFileName { get; set; }
        public CrossSectionShape Shape { get; set; }
        public Dictionary<SupportedLanguage, string> LocalizedTableNames { get; set; }
        public string Manufacturer { get; set; }
        public string GeographicalRegion { get; set; }
        public List<CrossSection> CrossSections { get; set; }
    }
}
