using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Exceptions;

namespace RevitApiDLL.DomainCreation.Infrastructure.Transactions;

/// <summary>
/// Owns the full life cycle of a <see cref="TransactionGroup"/>:
/// start → delegate sub-transactions → assimilate (commit all as one undo step)
/// or roll back if the body threw.
/// </summary>
public sealed class RevitWorkflowRunner : IRevitWorkflowRunner
{
    private readonly ITransactionRunner txRunner;

    public RevitWorkflowRunner(ITransactionRunner txRunner)
    {
        this.txRunner = txRunner;
    }

    /// <inheritdoc/>
    public T Run<T>(Document document, string workflowName, Func<IRevitWorkflowContext, T> body)
    {
        if (document == null)
        {
            throw new ArgumentNullException(nameof(document));
        }

        if (workflowName == null)
        {
            throw new ArgumentNullException(nameof(workflowName));
        }

        if (body == null)
        {
            throw new ArgumentNullException(nameof(body));
        }

        string source = $"TransactionGroup '{workflowName}' on '{document.Title}'";

        using (var group = new TransactionGroup(document, workflowName))
        {
            try
            {
                group.Start();

                // Sub-transactions started through this context run inside the group, each with
                // its own failure handling from txRunner.
                var workflowCtx = new WorkflowContext(document, txRunner);
                T   result      = body(workflowCtx);

                // Assimilate merges every sub-transaction committed in the group into a single
                // undo step.
                TransactionStatus status = group.Assimilate();

                if (status == TransactionStatus.Committed)
                {
                    return result;
                }

                // No failure list exists at group level, so an empty one is passed.
                throw new RevitTransactionFailedException($"TransactionGroup did not assimilate cleanly (status: {status}).", source, Array.Empty<RevitFailureInfo>());
            }
            catch (DomainMappingException ex)
            {
                // Our own typed exceptions from sub-transaction failures:
                // try to make sure the group is closed before re-throwing.
                string? rollbackWarn = AttemptGroupRollback(group);
                if (!string.IsNullOrEmpty(rollbackWarn))
                {
                    throw new RevitTransactionFailedException($"{ex.Message} | {rollbackWarn}", source, Array.Empty<RevitFailureInfo>(), ex);
                }

                // Rethrowing keeps the sub-transaction's own exception, including its
                // RevitFailures, intact for callers.
                throw;
            }
            catch (Exception ex)
            {
                string? rollbackWarn = AttemptGroupRollback(group);
                string combined      = rollbackWarn is null ? ex.Message : $"{ex.Message} | {rollbackWarn}";
                // Non-typed exceptions are wrapped. The group collects no Revit failures, so the
                // list is empty and the cause stays in InnerException.
                throw new RevitTransactionFailedException(combined, source, Array.Empty<RevitFailureInfo>(), ex);
            }
        }
    }

    /// <inheritdoc/>
    public void Run(Document document, string workflowName, Action<IRevitWorkflowContext> body)
    {
        // Only body is checked here; document and workflowName are checked by the generic
        // overload.
        if (body == null)
        {
            throw new ArgumentNullException(nameof(body));
        }

        Run(document, workflowName, ctx =>
        {
            body(ctx);
            return (object?)null!;
        });
    }

    /// <summary>
    /// Attempts to roll back the group if it has started.
    /// Returns a warning message if the rollback fails, or <c>null</c> on success.
    /// </summary>
    private static string? AttemptGroupRollback(TransactionGroup group)
    {
        if (!group.HasStarted())
        {
            return null;
        }

        try
        {
            // Rolling back the group also undoes sub-transactions already committed inside it.
            TransactionStatus status = group.RollBack();
            if (status != TransactionStatus.RolledBack)
            {
                return $"CRITICAL: TransactionGroup rollback returned status '{status}'.";
            }
        }
        catch (Exception ex)
        {
            return $"CRITICAL: TransactionGroup rollback threw: {ex.Message}.";
        }

        return null;
    }

    /// <summary>
    /// Carries the <see cref="ITransactionRunner"/> so that
    /// <see cref="IRevitWorkflowContext.Execute{T}"/> can delegate to it
    /// without the caller needing to know the concrete runner type.
    /// </summary>
    private sealed class WorkflowContext : IRevitWorkflowContext
    {
        private readonly ITransactionRunner txRunner;

        public Document Document { get; }

        public WorkflowContext(Document document, ITransactionRunner txRunner)
        {
            Document      = document;
            this.txRunner = txRunner;
        }

        public T Execute<T>(string transactionName, Func<IRevitWriteContext, T> action)
        {
            return txRunner.Execute(Document, transactionName, action);
        }

        public void Execute(string transactionName, Action<IRevitWriteContext> action)
        {
            txRunner.Execute(Document, transactionName, action);
        }
    }
}
