/*
 * Mapping kinds, each tagged with a LocalizedDescription resource key that supplies its display
 * text.
 */
using RevitApiDLL.SectionMapping.Infrastructure.Attributes;

namespace RevitApiDLL.SectionMapping.Models.Enums;

public enum SectionMappingType
{
    [LocalizedDescription("SecMap_SecMapTypeEnum_AutomaticParametricMapping")]
    AutomaticParametricMapping,
    [LocalizedDescription("SecMap_SecMapTypeEnum_FromAxisSectionLibrary")]
    FromAxisSectionLibrary,
    [LocalizedDescription("SecMap_SecMapTypeEnum_ManualParametricMapping")]
    ManualParametricMapping,
    /// <summary>
    /// Brep uses the Skip description key, so its displayed name comes from that key.
    /// </summary>
    [LocalizedDescription("SecMap_SecMapTypeEnum_Skip")]
    Brep,
    [LocalizedDescription("SecMap_SecMapTypeEnum_None")]
    None
}
