/*
 * Whether mapping runs while setting preferences or at export time.
 */
namespace RevitApiDLL.SectionMapping.Models.Enums;

public enum SectionMappingMode
{
    PreferencesSetting,
    ExportTime
}
