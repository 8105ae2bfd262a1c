/*
 * Attempts to create a domain from an AxRegioAdat and returns a DomainOutcome.
 */
using RevitApiDLL.DomainCreation.Reporting;

namespace RevitApiDLL.DomainCreation.Abstractions;

public interface IDomainCreationGateway
{
    DomainOutcome TryCreate(AxRegioAdat regioAdat);
}
