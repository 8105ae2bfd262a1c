/*
 * Fills in automatic mappings for items that have no active mapping type. Structural results go to
 * the parametric service and AxisVM results go to the library service.
 */
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Models;
using RevitApiDLL.SectionMapping.Models.Enums;
using System.Collections.Generic;
using System.Linq;

namespace RevitApiDLL.SectionMapping.Services
{
    public class AutoMappingCoordinator : IAutoMappingCoordinator
    {
        private readonly IAutoParametricMappingService _autoParametricMappingService;
        private readonly IAutoLibraryMappingService _autoLibraryMappingService;
        
        public AutoMappingCoordinator(
            IAutoParametricMappingService autoParametricMappingService,
            IAutoLibraryMappingService autoLibraryMappingService)
        {
            _autoParametricMappingService = autoParametricMappingService;
            _autoLibraryMappingService = autoLibraryMappingService;
        }
        
        /// <summary>
        /// The items are changed in place through MappingResult.Update. Items that already have a
        /// mapping type are skipped, so manual choices are never overwritten. Items whose result is
        /// neither of the two types, or whose service returns null, are left unchanged.
        /// </summary>
        public void ApplyAutoMappingsToUnmappedItems(List<SectionMappingItem> items)
        {
            foreach (var item in items.Where(i => i.ActiveSectionMappingType == SectionMappingType.None))
            {
                if (item.AnalysisResult is StructuralAnalysisResult structuralResult)
                {
                    AutoParametricMappingData? autoParametric = _autoParametricMappingService.GenerateAutoMapping(structuralResult);

                    if (autoParametric != null)
                        item.MappingResult.Update(autoParametric);

                }
                else if (item.AnalysisResult is AxisvmAnalysisResult axisvmResult)
                {
                    LibraryMappingData? autoLibrary = _autoLibraryMappingService.GenerateAutoLibraryMapping(axisvmResult);

                    if (autoLibrary != null)
                        item.MappingResult.Update(autoLibrary);

                }
            }
        }
    }
}
