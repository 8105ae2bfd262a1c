using System.IO;

namespace RevitApiDLL.SectionMapping.Models;

public interface IMappingData
{
    /// <summary>
    /// The name of the corresponding Revit section
    /// </summary>
    string RevitSectionName { get; }

    /// <summary>
    /// True if the provided mapping data is complete and valid for AxisVM export
    /// </summary>
    bool IsValid { get; }

    /// <summary>
    /// Call this only when IsValid is true, because data that is not valid is not ready for AxisVM
    /// export.
    /// </summary>
    void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix);
}
