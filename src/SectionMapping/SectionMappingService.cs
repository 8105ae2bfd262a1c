/*
 * Opens the section-mapping UI in one of two modes. Each call asks the factory for a new
 * presenter, runs it and returns the boolean that Run produces.
 */
using RevitApiDLL.SectionMapping.Interfaces;
using System.Collections.Generic;

namespace RevitApiDLL.SectionMapping
{
    public class SectionMappingService : ISectionMappingService
    {
        private readonly ISectionMappingPresenterFactory _presenterFactory;

        public SectionMappingService(
            ISectionMappingPresenterFactory presenterFactory)
        {
            _presenterFactory = presenterFactory;
        }

        /// <summary>
        /// The element list is passed unchanged to the export-mode presenter. The meaning of the
        /// returned flag is decided by the presenter.
        /// </summary>
        public bool MapSectionsForExport(List<LinearElementData> linearElements)
        {
            var presenter = _presenterFactory.CreateForExportMode(linearElements);
            var result = presenter.Run();
            return result;
        }

        public bool EditSavedMappingPreferences()
        {
            var presenter = _presenterFactory.CreateForPreferencesMode();
            var result = presenter.Run();
            return result;
        }
    }
}
