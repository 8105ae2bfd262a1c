using System;
using System.Collections.Generic;
using System.Linq;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Models;
using RevitApiDLL.SectionMapping.Models.Enums;
using RevitApiDLL.Resources;
using Autodesk.Revit.DB;
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;

namespace RevitApiDLL.SectionMapping.Presentation.Presenters.ModeStrategies;

/// <summary>
/// Configuration for EXPORT mode: mappings are applied to actual Revit elements.
/// </summary>
public class ExportModeStrategy(ISectionMappingJsonService jsonService, List<LinearElementData> linearElements) : ISectionMappingMode
{
        readonly ISectionMappingJsonService _jsonService = jsonService ?? throw new ArgumentNullException(nameof(jsonService));
        readonly List<LinearElementData> _linearElements = linearElements ?? throw new ArgumentNullException(nameof(linearElements));
        List<SectionMappingItem>? _savedPreferences;

        /// <summary>
        /// Loaded at most once per strategy. Later edits change this cached list, and the save
        /// writes the whole list, so saved entries for sections absent from this export are kept.
        /// </summary>
        List<SectionMappingItem> SavedPreferences => _savedPreferences ??= LoadSavedPreferences();
        /// <summary>
        /// Set only by CreateMappingItemsFromLinearElements, so LoadSectionMappingItems must run
        /// before CommitChanges.
        /// </summary>
        List<IGrouping<string, LinearElementData>>? _groupedLinearElements;
    
        /// <summary>
        /// Export mode doesn't show "Delete All" button
        /// </summary>
        public bool ShowDeleteAllButton => false;
    
        public string GetTitle() => strings.SecMap_MainForm_TitleExport;
    
        public List<SectionMappingItem> LoadSectionMappingItems()
        {
            var mappingItems = CreateMappingItemsFromLinearElements(_linearElements);
            ApplySavedPreferences(mappingItems);
            return mappingItems;
        }
        
        /// <summary>
        /// In export mode: save to JSON AND apply to Revit elements
        /// </summary>
        public void CommitChanges(List<SectionMappingItem> mappedItems)
        {
            // Preferences are written first, so if applying to elements throws, the JSON is
            // already saved.
            UpdateSavedPreferencesJson(mappedItems);
            ApplyMappingsToLinearElements(mappedItems);
        }
    
        /// <summary>
        /// Updates the JSON preferences file with the current mapping items
        /// </summary>
        private void UpdateSavedPreferencesJson(List<SectionMappingItem> mappedItems)
        {
            // RemoveAll then Add keeps one entry per section name, and an updated entry moves to
            // the end of the list.
            foreach (var mappedItem in mappedItems)
            {
                // Remove existing entry if present
                SavedPreferences.RemoveAll(x => x.RevitSectionName == mappedItem.RevitSectionName);
                
                // Add the new/updated mapping
                SavedPreferences.Add(mappedItem);
            }
            
            _jsonService.SaveToJson(SavedPreferences);
        }
    
        /// <summary>
        /// Applies mappings to the corresponding Revit linear elements
        /// </summary>
        private void ApplyMappingsToLinearElements(List<SectionMappingItem> mappedItems)
        {
            foreach(var mappedItem in mappedItems)
            {
                // The group key is the FamilyInstance name, so each item's RevitSectionName must
                // equal it to be found here.
                var matchingGroup = _groupedLinearElements!.FirstOrDefault(g => g.Key == mappedItem.RevitSectionName);

                if (matchingGroup == null)
                    throw new InvalidOperationException($"No linear elements found for Revit section '{mappedItem.RevitSectionName}'. This indicates an internal consistency error: a mapping item was created without corresponding source elements.");

                // Every element in the group gets the same MappingResult instance.
                foreach (var element in matchingGroup)
                    element.MappingResult = mappedItem.MappingResult;
            }
        }

        private List<SectionMappingItem> CreateMappingItemsFromLinearElements(List<LinearElementData> linearElements)
        {
            var mappingItems = new List<SectionMappingItem>();

            // Group by RevitSectionName to eliminate duplicates
            _groupedLinearElements = linearElements
                .Where(elem => elem.FElem is FamilyInstance)
                .GroupBy(elem => ((FamilyInstance)elem.FElem).Name)
                .ToList();

            foreach (var group in _groupedLinearElements)
            {
                // The first element of a group stands for all elements with that name; the others'
                // analysis results are not used.
                var analysisResult = group.First().AnalysisResult;

                // Create mapping item with first element's data as representative
                var mappingItem = new SectionMappingItem(analysisResult!);
                mappingItems.Add(mappingItem);
            }

            return mappingItems;
        }

        /// <summary>
        /// Loads preferences from JSON file. Returns an empty list if the file doesn't exist or contains errors.
        /// </summary>
        private List<SectionMappingItem> LoadSavedPreferences()
        {
            try
            {
                // Any exception, such as a missing or unreadable file, yields an empty list, and
                // the next save then writes only the current items.
                return _jsonService.LoadFromJson();
            }
            catch
            {
                return [];
            }
        }

        /// <summary>
        /// In-place modification: Updates each item's SectionMappingResult with matching preferences
        /// </summary>
        private void ApplySavedPreferences(List<SectionMappingItem> currentItems)
        {
            // ToDictionary throws if the saved preferences contain two entries with the same
            // section name.
            var preferencesByName = SavedPreferences.ToDictionary(item => item.RevitSectionName, item => item.MappingResult);
        
            foreach (var currentItem in currentItems)
            {
                if (preferencesByName.TryGetValue(currentItem.RevitSectionName, out var savedMapping))
                {
                    // Items without a saved entry are left as built, so Run can still auto-map
                    // them.
                    currentItem.RestoreMappingResultPreferences(savedMapping);
                }
            }
        }
}
