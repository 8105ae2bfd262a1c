using RevitApiDLL.Resources;

namespace RevitApiDLL
{
    /// <summary>
    /// One entry of the main window's language list: ID is the strings key of the language's name, LocId its culture.
    /// </summary>
    public class LanguageData
    {
        public LanguageData(string id, string locId)
        {
            ID = id;
            LocId = locId;
        }

        public string ID { get; }

        public string LocId { get; }

        /// <summary>
        /// The name is looked up in the current resource culture (strings.Culture), not in LocId,
        /// so every entry shows in the interface language.
        /// </summary>
        public string LocalizedName => strings.ResourceManager.GetString(ID, strings.Culture);
    }
}
