/*
 * Profile with a single Section of type TData, unlike a tapered profile's separate start and end
 * sections.
 */
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;

namespace RevitApiDLL.SectionAnalysis.Models.Profiles;

public interface IUniformProfile<out TData> : ISectionProfile<TData>
    where TData : SectionData
{
    public TData Section { get; }
}
