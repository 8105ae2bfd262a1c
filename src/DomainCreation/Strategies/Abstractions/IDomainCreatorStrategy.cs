/*
 * One way of creating a Revit Element from DomainData, tagged with a name, a tier and a creation
 * target.
 */
using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Data;
using RevitApiDLL.DomainCreation.Infrastructure.Transactions;

namespace RevitApiDLL.DomainCreation.Strategies.Abstractions;

public interface IDomainCreatorStrategy
{
    string Name { get; }
    StrategyTier Tier { get; }
    ElementCreationTarget CreationTarget {  get; }

    /// <summary>
    /// Lets callers filter candidate strategies for the data before calling Execute.
    /// </summary>
    bool CanHandle(DomainData data);
    global::Autodesk.Revit.DB.Element Execute(IRevitWorkflowContext ctx, DomainData data);
}
