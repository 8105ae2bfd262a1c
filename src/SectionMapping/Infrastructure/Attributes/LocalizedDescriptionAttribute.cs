using System.ComponentModel;
using RevitApiDLL.Resources;

namespace RevitApiDLL.SectionMapping.Infrastructure.Attributes
{
    /// <summary>
    /// Custom Description attribute that looks up the description from resources at runtime using the key which is set at compile time.
    /// Allows localization support. 
    /// </summary>
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private readonly string _resourceKey;
        public LocalizedDescriptionAttribute( string resourceKey) => _resourceKey = resourceKey;
        public override string Description => strings.ResourceManager.GetString(_resourceKey) ?? ($"[{_resourceKey}]");
    }
}
