/*
 * Exposes one library cross-section together with its containing table as read-only properties for
 * a property grid. The attributes drive the grid: localized categories group table facts, general
 * data and dimensions, and fixed engineering symbols label the dimension rows. Stored values are
 * passed through UnitFormatter to produce millimetre-based strings.
 */
using System;
using System.Linq;
using System.ComponentModel;
using AXISVM_SectionLibraryExporter.Models;
using AXISVM_SectionLibraryExporter.Models.Enums;
using RevitApiDLL.Resources;
using RevitApiDLL.SectionMapping.Infrastructure.Attributes;
using RevitApiDLL.SectionMapping.Services;

namespace RevitApiDLL.SectionMapping.Presentation.ViewModels
{
    public class CrossSectionDetailViewModel
    {
        private readonly CrossSection _section;
        private readonly SectionTable _table;
        private readonly SupportedLanguage _currentLanguage;

        public CrossSectionDetailViewModel(CrossSection section, SectionTable table, SupportedLanguage currentLanguage)
        {
            _section = section;
            _table = table;
            _currentLanguage = currentLanguage;
        }

        /// <summary>
        /// Uses the view language's name when the table has one, otherwise reads the English entry
        /// directly with no further check.
        /// </summary>
        [Browsable(false)]
        public string TableName => _table.LocalizedTableNames.TryGetValue(_currentLanguage, out var name)
            ? name
            : _table.LocalizedTableNames[SupportedLanguage.EN];

        /// <summary>
        /// Hidden from the grid, like TableName, so these two can be shown elsewhere, such as in a
        /// header.
        /// </summary>
        [Browsable(false)]
        public string SectionName => _section.Name;

        [LocalizedCategory(nameof(strings.SecMap_CSDetailVM_TableProp))]
        [LocalizedDisplayName(nameof(strings.SecMap_CSDetailVM_Manufacturer))]
        public string Manufacturer => _table.Manufacturer;

        [LocalizedCategory(nameof(strings.SecMap_CSDetailVM_TableProp))]
        [LocalizedDisplayName(nameof(strings.SecMap_CSDetailVM_Region))]
        public string Region => _table.GeographicalRegion;

        [LocalizedCategory(nameof(strings.SecMap_CSDetailVM_TableProp))]
        [LocalizedDisplayName(nameof(strings.SecMap_CSDetailVM_SecCount))]
        public int SectionCount => _table.CrossSections.Count();

        [LocalizedCategory(nameof(strings.SecMap_CSDetailVM_General))]
        [LocalizedDisplayName(nameof(strings.SecMap_CSDetailVM_Process))]
        public string ManufacturingProcess => _section.ManufacturingProcess.GetDisplayName();

        /// <summary>
        /// Heights and the other lengths below are converted from metres for the millimetre labels,
        /// e.g. a stored 0.3 m height becomes 300 mm before formatting.
        /// </summary>
        [LocalizedCategory(nameof(strings.SecMap_CSDetailVM_SectDims))]
        [DisplayName("h [mm]")]
        public string Height => UnitFormatter.MetersToMillimetersString(_section.Height);

        [LocalizedCategory(nameof(strings.SecMap_CSDetailVM_SectDims))]
        [DisplayName("b [mm]")]
        public string Width => UnitFormatter.MetersToMillimetersString(_section.Width);

        [LocalizedCategory(nameof(strings.SecMap_CSDetailVM_SectDims))]
        [DisplayName("tw [mm]")]
        public string WebThickness => UnitFormatter.MetersToMillimetersString(_section.WebThickness);

        [LocalizedCategory(nameof(strings.SecMap_CSDetailVM_SectDims))]
        [DisplayName("tf [mm]")]
        public string FlangeThickness => UnitFormatter.MetersToMillimetersString(_section.FlangeThickness);

        /// <summary>
        /// Area and second moments of area use their own converters because the scale grows with
        /// the power of length: m² to mm² is a factor of 10⁶, m⁴ to mm⁴ is a factor of 10¹².
        /// </summary>
        [LocalizedCategory(nameof(strings.SecMap_CSDetailVM_SectDims))]
        [DisplayName("A [mm²]")]
        public string Ax => UnitFormatter.SqrMetersToSqrMillimetersString(_section.Ax);


        [LocalizedCategory(nameof(strings.SecMap_CSDetailVM_SectDims))]
        [DisplayName("Ix [mm⁴]")]
        public string Ix => UnitFormatter.Meters4ToMillimeters4String(_section.Ix);

        [LocalizedCategory(nameof(strings.SecMap_CSDetailVM_SectDims))]
        [DisplayName("Iy [mm⁴]")]
        public string Iy => UnitFormatter.Meters4ToMillimeters4String(_section.Iy);

        [LocalizedCategory(nameof(strings.SecMap_CSDetailVM_SectDims))]
        [DisplayName("Iz [mm⁴]")]
        public string Iz => UnitFormatter.Meters4ToMillimeters4String(_section.Iz);

    }
}
