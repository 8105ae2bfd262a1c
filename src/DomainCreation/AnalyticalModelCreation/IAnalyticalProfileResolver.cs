/*
 * Derives an AnalyticalProfile from a DomainData instance.
 */
using RevitApiDLL.DomainCreation.Data;

namespace RevitApiDLL.DomainCreation.AnalyticalModelCreation;

public interface IAnalyticalProfileResolver
{
    AnalyticalProfile Resolve(DomainData data);
}
