using System;
using System.Collections.Generic;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Models;
using RevitApiDLL.SectionMapping.Models.Enums;
using RevitApiDLL.Resources;

namespace RevitApiDLL.SectionMapping.Presentation.Presenters.ModeStrategies;

/// <summary>
/// Configuration for PREFERENCES mode: only JSON file is updated, no Revit interaction.
/// </summary>
internal class PreferencesModeStrategy(ISectionMappingJsonService jsonService) : ISectionMappingMode
{
    private readonly ISectionMappingJsonService _jsonService = jsonService ?? throw new ArgumentNullException(nameof(jsonService));

    /// <summary>
    /// Preferences mode shows the "Delete All" button
    /// </summary>
    public bool ShowDeleteAllButton => true;

    public string GetTitle() => strings.SecMap_MainForm_TitlePreferences;

    public List<SectionMappingItem> LoadSectionMappingItems()
    {
        try
        {
            // Any load failure shows an empty list instead of an error.
            return _jsonService.LoadFromJson();
        }
        catch (Exception)
        {
            return [];
        }
    }

    /// <summary>
    /// In preferences mode, the changes are only saved to the JSON file
    /// </summary>
    public void CommitChanges(List<SectionMappingItem> mappedItems)
    {
        // Writes exactly the presenter's list, so items deleted in the dialog disappear from the
        // file.
        _jsonService.SaveToJson(mappedItems);
    }

    
}
