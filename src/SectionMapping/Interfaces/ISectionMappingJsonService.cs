/*
 * Loads and saves the whole SectionMappingItem list as JSON.
 */
using System.Collections.Generic;
using RevitApiDLL.SectionMapping.Models;

namespace RevitApiDLL.SectionMapping.Interfaces;

public interface ISectionMappingJsonService
{
    List<SectionMappingItem> LoadFromJson();
    void SaveToJson(List<SectionMappingItem> items);
}
