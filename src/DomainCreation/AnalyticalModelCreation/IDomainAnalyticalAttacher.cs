/*
 * Creates an AnalyticalPanel for an already created physical Element and attaches it, using the
 * domain data and the creation target.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using RevitApiDLL.DomainCreation.Data;
using RevitApiDLL.DomainCreation.Infrastructure.Transactions;
using RevitApiDLL.DomainCreation.Strategies.Abstractions;

namespace RevitApiDLL.DomainCreation.AnalyticalModelCreation;

public interface IDomainAnalyticalAttacher
{
    /// <summary>
    /// The nullable result means a call can produce no panel.
    /// </summary>
    AnalyticalPanel? CreateAndAttach(IRevitWorkflowContext ctx, DomainData data, Element physical, ElementCreationTarget targetType);
}
