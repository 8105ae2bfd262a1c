/*
 * Source format of AxisVM data: older XML or newer JSON.
 */
namespace RevitApiDLL.MaterialRepository;

public enum AxisDataSourceType
{
    OldXmlFormat,
    NewJsonFormat
}
