using System.ComponentModel;
using RevitApiDLL.Resources;

namespace RevitApiDLL.SectionMapping.Infrastructure.Attributes
{
    /// <summary>
    /// Custom CategoryAttribute that looks up the category name from resources at runtime using the key which is set at compile time.
    /// Allows localization support. 
    /// </summary>
    public class LocalizedCategoryAttribute : CategoryAttribute
    {
        public LocalizedCategoryAttribute( string resourceKey) : base( resourceKey ) { }

        protected override string GetLocalizedString(string value)
        {
            return strings.ResourceManager.GetString(value) ?? ($"[{value}]");
        }
    }
}
