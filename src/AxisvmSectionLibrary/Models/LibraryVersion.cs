namespace AXISVM_SectionLibraryExporter.Models
{
    /// <summary>
    /// Version of the library file format.
    /// </summary>
    public class LibraryVersion
    {
        public int VersionNumber { get; set; }
    }
}
