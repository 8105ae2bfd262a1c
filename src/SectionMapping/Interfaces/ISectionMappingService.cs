/*
 * Entry points for mapping sections at export time or for editing saved preferences; each returns
 * a bool.
 */
using System.Collections.Generic;

namespace RevitApiDLL.SectionMapping.Interfaces;

public interface ISectionMappingService
{
    bool MapSectionsForExport(List<LinearElementData> linearElements);
    bool EditSavedMappingPreferences();
}
