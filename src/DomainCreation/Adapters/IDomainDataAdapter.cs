/*
 * Converts an AxRegioAdat into the DomainData model that the creator strategies take.
 */
using RevitApiDLL.DomainCreation.Data;

namespace RevitApiDLL.DomainCreation.Adapters;

public interface IDomainDataAdapter
{
    DomainData Convert(AxRegioAdat regioAdat);
}
