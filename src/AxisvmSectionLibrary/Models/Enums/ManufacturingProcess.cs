namespace AXISVM_SectionLibraryExporter.Models.Enums
{
    /// <summary>
    /// How a library cross-section is made.
    /// </summary>
    public enum ManufacturingProcess
    {
        Other,
        Rolled,
        Welded,
        ColdFormed
    }
}
