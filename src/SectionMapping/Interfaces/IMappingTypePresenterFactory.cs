/*
 * Creates the IMappingTypePresenter for a given SectionMappingType and the SectionMappingItem it
 * works on.
 */
using RevitApiDLL.SectionMapping.Models;
using RevitApiDLL.SectionMapping.Models.Enums;

namespace RevitApiDLL.SectionMapping.Interfaces;

public interface IMappingTypePresenterFactory
{
    IMappingTypePresenter CreateMappingTypePresenter(SectionMappingType mappingType, SectionMappingItem mappingItem);
}
