/*
 * Runs a named workflow body against a Document and hands it an IRevitWorkflowContext. One
 * overload returns a value and the other does not.
 */
using System;
using Autodesk.Revit.DB;

namespace RevitApiDLL.DomainCreation.Infrastructure.Transactions;

public interface IRevitWorkflowRunner
{
    T Run<T>(Document document, string workflowName, Func<IRevitWorkflowContext, T> body);
    void Run(Document document, string workflowName, Action<IRevitWorkflowContext> body);
}
