/*
 * Wraps a library cross-section as a list row showing its name, height and width under localized
 * headers. Lengths are converted from metres to millimetre strings.
 */
using RevitApiDLL.Resources;
using RevitApiDLL.SectionMapping.Infrastructure.Attributes;
using RevitApiDLL.SectionMapping.Services;
using AXISVM_SectionLibraryExporter.Models;

namespace RevitApiDLL.SectionMapping.Presentation.ViewModels
{
    public class CrossSectionViewModel
    {
        private readonly CrossSection _section;

        public CrossSectionViewModel(CrossSection section)
        {
            _section = section;
        }

        [LocalizedDisplayName(nameof(strings.SecMap_CrosSecVM_Name))]
        public string Name => _section.Name;

        [LocalizedDisplayName(nameof(strings.SecMap_CrosSecVM_Height))]
        public string Height => UnitFormatter.MetersToMillimetersString(_section.Height);

        [LocalizedDisplayName(nameof(strings.SecMap_CrosSecVM_Width))]
        public string Width => UnitFormatter.MetersToMillimetersString(_section.Width);

        /// <summary>
        /// Returns the wrapped model so a selected row can be turned back into its CrossSection.
        /// </summary>
        public CrossSection GetSection() => _section;

    }
}
