namespace AXISVM_SectionLibraryExporter.Models.Enums
{
    /// <summary>
    /// Languages the section library holds names in.
    /// </summary>
    public enum SupportedLanguage
    {
        PT,
        NL,
        EN,
        FR,
        DE,
        HU,
        IT,
        PL,
        RO
    }
}
