/*
 * Named rule that picks one strategy out of a list of candidates for the given DomainData.
 */
using System.Collections.Generic;
using RevitApiDLL.DomainCreation.Data;
using RevitApiDLL.DomainCreation.Strategies.Abstractions;

namespace RevitApiDLL.DomainCreation.Configuration.Rules;

public interface IConflictRule
{
    string Name { get; }

    bool AppliesTo(IReadOnlyList<IDomainCreatorStrategy> candidates, DomainData data);
    /// <summary>
    /// A null result means the rule chose no candidate.
    /// </summary>
    IDomainCreatorStrategy? TryResolve(IReadOnlyList<IDomainCreatorStrategy> candidates, DomainData data);
}
