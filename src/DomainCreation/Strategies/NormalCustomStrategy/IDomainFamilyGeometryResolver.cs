/*
 * Derives the DomainFamilyGeometry for custom families from DomainData.
 */
using RevitApiDLL.DomainCreation.Data;

namespace RevitApiDLL.DomainCreation.Strategies.NormalCustomStrategy;

public interface IDomainFamilyGeometryResolver
{
    DomainFamilyGeometry Resolve(DomainData data);
}
