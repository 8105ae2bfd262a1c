/*
 * Applies automatic mappings to the unmapped entries of the given SectionMappingItem list,
 * changing that list in place.
 */
using System.Collections.Generic;
using RevitApiDLL.SectionMapping.Models;

namespace RevitApiDLL.SectionMapping.Interfaces;

public interface IAutoMappingCoordinator
{
    void ApplyAutoMappingsToUnmappedItems(List<SectionMappingItem> items);
}
