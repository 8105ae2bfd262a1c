/*
 * Context inside a workflow that exposes the Document and runs named write transactions. One
 * overload returns a result and the other does not.
 */
using System;
using Autodesk.Revit.DB;

namespace RevitApiDLL.DomainCreation.Infrastructure.Transactions;

public interface IRevitWorkflowContext
{
    Document Document { get; }

    T Execute<T>(string transactionName, Func<IRevitWriteContext, T> action);
    void Execute(string transactionName, Action<IRevitWriteContext> action);
}
