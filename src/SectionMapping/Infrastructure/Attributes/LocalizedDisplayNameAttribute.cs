using System.ComponentModel;
using RevitApiDLL.Resources;

namespace RevitApiDLL.SectionMapping.Infrastructure.Attributes
{
    /// <summary>
    /// Custom DisplayName attribute that looks up the display name from resources at runtime using the key which is set at compile time.
    /// Allows localization support. 
    /// </summary>
    public class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        private readonly string _resourceKey;
        public LocalizedDisplayNameAttribute( string resourceKey) => _resourceKey = resourceKey;
        public override string DisplayName => strings.ResourceManager.GetString(_resourceKey) ?? ($"[{_resourceKey}]");
    }
}
