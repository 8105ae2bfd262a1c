/*
 * Mode-specific behavior of the mapping dialog. It sets the title and whether delete-all is shown,
 * which items are loaded, and how mapped items are committed.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using RevitApiDLL.SectionMapping.Models;

namespace RevitApiDLL.SectionMapping.Interfaces;

public interface ISectionMappingMode
{
    string GetTitle();
    bool ShowDeleteAllButton { get; }
    List<SectionMappingItem> LoadSectionMappingItems();
    void CommitChanges(List<SectionMappingItem> mappedItems);
}
