using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;

namespace RevitApiDLL.SectionAnalysis.Models.Profiles;

public interface ITaperedProfile<out TData> : ISectionProfile<TData>
    where TData : SectionData
{
    // Properties to be used when profile is tapered
    public TData StartSection { get; }
    /// <summary>
    /// Together with StartSection, gives the two end sections of the tapered profile.
    /// </summary>
    public TData EndSection { get; }
}
