/*
 * Builds a SectionMappingPresenter either for export, given linear elements, or for editing
 * preferences.
 */
using System.Collections.Generic;
using RevitApiDLL.SectionMapping.Presentation.Presenters;

namespace RevitApiDLL.SectionMapping.Interfaces;

public interface ISectionMappingPresenterFactory
{
    SectionMappingPresenter CreateForExportMode(List<LinearElementData> linearElements);
    SectionMappingPresenter CreateForPreferencesMode();
}
