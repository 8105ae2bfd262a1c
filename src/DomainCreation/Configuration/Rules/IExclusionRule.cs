/*
 * Named rule that decides, per strategy and DomainData, whether that strategy is excluded.
 */
using RevitApiDLL.DomainCreation.Data;
using RevitApiDLL.DomainCreation.Strategies.Abstractions;

namespace RevitApiDLL.DomainCreation.Configuration.Rules;

public interface IExclusionRule
{
    string Name { get; }
    bool ShouldExclude(IDomainCreatorStrategy strategy, DomainData data);
}
