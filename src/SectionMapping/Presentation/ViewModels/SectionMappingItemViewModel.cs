using RevitApiDLL.Resources;
using RevitApiDLL.SectionMapping.Infrastructure.Attributes;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Models;
using RevitApiDLL.SectionMapping.Models.Enums;
using RevitApiDLL.SectionMapping.Services;
namespace RevitApiDLL.SectionMapping.Presentation.ViewModels
{
    /// <summary>
    /// ViewModel for displaying section mapping items with wrapping through SectionMappingItem.
    /// Provides localization, type-safe enum conversion, and calculated properties.
    /// </summary>
    public class SectionMappingItemViewModel
    {
        private readonly SectionMappingItem _item;

        public SectionMappingItemViewModel(SectionMappingItem item)
        {
            _item = item;
        }

        // Properties for display in UI
        [LocalizedDisplayName(nameof(strings.SecMap_MappingItemVM_RevitName))]
        public string RevitSectionName => _item.RevitSectionName;

        /// <summary>
        /// Text is recomputed from the active mapping type on each read, so it follows later type
        /// changes on the wrapped item.
        /// </summary>
        [LocalizedDisplayName(nameof(strings.SecMap_MappingItemVM_MappingType))]
        public string MappingType => _item.ActiveSectionMappingType.GetDisplayName();

        /// <summary>
        /// Order matters: a valid item shows Valid whatever its type. An invalid item with any type
        /// other than None shows Invalid. Only an invalid item with None shows Not mapped.
        /// </summary>
        [LocalizedDisplayName(nameof(strings.SecMap_MappingItemVM_Status))]
        public string Status
        {
            get
            {
                if (_item.IsValid)
                    return strings.SecMap_MappingItemVM_Valid;

                if (_item.ActiveSectionMappingType != SectionMappingType.None)
                    return strings.SecMap_MappingItemVM_Invalid;

                return strings.SecMap_MappingItemVM_NotMapped;
            }
        }

        // Method for accessing the original object
        public SectionMappingItem GetItem() => _item;
    }
}
