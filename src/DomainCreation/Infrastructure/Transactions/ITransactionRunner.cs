/*
 * Runs an action inside a named transaction on a Document and passes it an IRevitWriteContext. One
 * overload returns the action's result.
 */
using System;
using Autodesk.Revit.DB;

namespace RevitApiDLL.DomainCreation.Infrastructure.Transactions;

public interface ITransactionRunner
{
    T Execute<T>(Document document, string transactionName, Func<IRevitWriteContext, T> action);
    void Execute(Document document, string transactionName, Action<IRevitWriteContext> action);
}
