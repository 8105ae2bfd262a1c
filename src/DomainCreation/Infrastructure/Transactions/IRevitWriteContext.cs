/*
 * Passed to transaction bodies; it exposes only the Document being modified.
 */
using Autodesk.Revit.DB;

namespace RevitApiDLL.DomainCreation.Infrastructure.Transactions;

public interface IRevitWriteContext
{
    Document Document { get; } 
}
