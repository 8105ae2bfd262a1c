using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;

namespace RevitApiDLL.SectionAnalysis.Models.Profiles;

/// <summary>
/// Covariant (out TData), so ISectionProfile&lt;Derived&gt; converts to
/// ISectionProfile&lt;SectionData&gt;.
/// </summary>
public interface ISectionProfile<out TData>
    where TData : SectionData
{
    // Property to determine if the profile is tapered
    public bool IsTapered { get; }
}
