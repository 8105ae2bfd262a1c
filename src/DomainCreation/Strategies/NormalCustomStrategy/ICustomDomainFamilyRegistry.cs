/*
 * Returns a FamilySymbol for a DomainFamilyGeometry, either finding an existing one or creating it
 * through the workflow context.
 */
using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Infrastructure.Transactions;

namespace RevitApiDLL.DomainCreation.Strategies.NormalCustomStrategy;

public interface ICustomDomainFamilyRegistry
{
    FamilySymbol FindOrCreateSymbol(IRevitWorkflowContext ctx, DomainFamilyGeometry geometry);
}
