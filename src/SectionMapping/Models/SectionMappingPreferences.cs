using System.Collections.Generic;

namespace RevitApiDLL.SectionMapping.Models
{
    /// <summary>
    /// Container for persisted section mapping data.
    /// JSON serialized for persistence, containing user preferences from the UI, and can restore a list of SectionMappingItems.
    /// 
    /// Details stored about each item include: the original analysis result, and the mapping result (the 
    /// actual data for the mapping, and the mapping type).
    /// </summary>
    public class SectionMappingPreferences
    {
        /// <summary>Preference data version for relevant mapping data format changes</summary>
        public int Version { get; set; } = default;

        /// <summary>List of section mapping items, with user preferences for the section mapping</summary>
        public List<SectionMappingItem> Items { get; set; } = [];
    }
}
