using RevitApiDLL.DomainCreation.Reporting;

namespace RevitApiDLL.DomainCreation;

public interface IDomainCreationGateway
{
    DomainOutcome TryCreate(AxRegioAdat regioAdat);
}
