using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Exceptions;

namespace RevitApiDLL.DomainCreation.Infrastructure.Transactions;

/// <summary>
/// Owns the full life cycle of a single <see cref="Transaction"/>:
/// start → execute → commit or rollback. Attaches the preprocessor so
/// that warnings are suppressed and hard errors are collected for
/// structured error reporting.
/// </summary>
public sealed class RevitTransactionRunner : ITransactionRunner
{
    /// <inheritdoc/>
    public T Execute<T>(Document document, string transactionName, Func<IRevitWriteContext, T> action)
    {
        if (document == null)
        {
            throw new ArgumentNullException(nameof(document));
        }

        if (transactionName == null)
        {
            throw new ArgumentNullException(nameof(transactionName));
        }

        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        string source = FormatSource(document.Title, transactionName);
        // A fresh preprocessor per call keeps failures from earlier transactions out of this
        // transaction's report.
        var    preprocessor = new TransactionFailuresPreprocessor();

        using (var tx = new Transaction(document, transactionName))
        {
            // Options are attached before Start so the preprocessor is in place when failures are
            // processed at Commit.
            ApplyFailureOptions(tx, preprocessor);

            try
            {
                tx.Start();

                var writeContext = new WriteContext(document);
                T   result       = action(writeContext);

                // Failure processing runs during Commit. A rollback requested by the preprocessor
                // shows up as a status other than Committed.
                TransactionStatus status = tx.Commit();

                if (status == TransactionStatus.Committed)
                {
                    return result;
                }

                string failureDetail = BuildFailureMessage(preprocessor.CollectedFailures);
                // This throw is caught by the DomainMappingException handler below, which rethrows
                // it unchanged unless the rollback attempt reports a problem.
                throw new RevitTransactionFailedException(failureDetail, source, preprocessor.CollectedFailures);
            }
            catch (DomainMappingException ex)
            {
                // Our own typed exceptions: try to make sure the tx is closed
                // before letting them propagate.
                string? rollbackWarn = AttemptRollback(tx);
                // Re-wrap if the rollback also failed, appending the warning.
                if (!string.IsNullOrEmpty(rollbackWarn))
                {
                    // The original exception stays reachable as InnerException; its own failure
                    // list is not copied to the wrapper.
                    throw new RevitTransactionFailedException($"{ex.Message} | {rollbackWarn}", source, System.Array.Empty<RevitFailureInfo>(), ex);
                }

                // A bare throw keeps the original type and stack trace, so callers still see the
                // specific DomainMappingException subclass.
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception, including one from Start or from the action, is wrapped
                // together with the failures collected so far.
                string? rollbackWarn = AttemptRollback(tx);
                string  combined     = rollbackWarn is null ? ex.Message : $"{ex.Message} | {rollbackWarn}";
                throw new RevitTransactionFailedException(combined, source, preprocessor.CollectedFailures, ex);
            }
        }
    }

    /// <inheritdoc/>
    public void Execute(Document document, string transactionName, Action<IRevitWriteContext> action)
    {
        if (document == null)
        {
            throw new ArgumentNullException(nameof(document));
        }

        if (transactionName == null)
        {
            throw new ArgumentNullException(nameof(transactionName));
        }

        if (action == null)
        {
            throw new ArgumentNullException(nameof(action));
        }

        // The void overload reuses the generic path with a null result, so both share one rollback
        // and error-reporting path.
        Execute(document, transactionName, w =>
        {
            action(w);
            return (object?)null!;
        });
    }

    private string FormatSource(string documentTitle, string transactionName)
    {
        return $"Transaction '{transactionName}' on '{documentTitle}'";
    }

    /// <summary>
    /// Attempts to roll back the transaction if it has started.
    /// Returns a warning message if the rollback fails (so callers can
    /// append it to the primary exception without swallowing it entirely),
    /// or <c>null</c> if the rollback succeeded.
    /// </summary>
    private string? AttemptRollback(Transaction tx)
    {
        // There is nothing to undo when Start threw or was never reached.
        if (!tx.HasStarted())
        {
            return null;
        }

        try
        {
            // A status other than RolledBack is returned as text rather than thrown, so the
            // primary exception is not replaced.
            TransactionStatus status = tx.RollBack();
            if (status != TransactionStatus.RolledBack)
            {
                // Rollback was attempted but did not fully succeed.
                // Surface this as a warning so callers know the document
                // may be in an inconsistent state.
                return $"CRITICAL: Rollback attempted but resulted in status '{status}'. " +
                       "The document state may be corrupted.";
            }
        }
        catch (Exception ex)
        {
            // The rollback itself threw — this is the most serious case
            // because the transaction is guaranteed to be open and broken.
            return $"CRITICAL: Rollback threw an exception: {ex.Message}. " +
                   "The document state may be corrupted.";
        }

        return null;
    }

    /// <summary>
    /// Configures <paramref name="tx"/> to route failures through
    /// <paramref name="preprocessor"/> and to clear failures after a rollback.
    /// </summary>
    private static void ApplyFailureOptions(Transaction tx, TransactionFailuresPreprocessor preprocessor)
    {
        FailureHandlingOptions options = tx.GetFailureHandlingOptions();

        options.SetFailuresPreprocessor(preprocessor);
        // Failures of a rolled-back transaction are cleared instead of being carried on. The
        // preprocessor's list still keeps them for the report.
        options.SetClearAfterRollback(true);

        tx.SetFailureHandlingOptions(options);
    }

    /// <summary>
    /// Builds a human-readable error summary with one line per collected failure.
    /// </summary>
    private static string BuildFailureMessage(IReadOnlyList<RevitFailureInfo> failures)
    {
        var sb = new System.Text.StringBuilder();
        sb.Append("Transaction rolled back");

        // Every severity other than Warning counts as a hard error.
        var hardErrors = failures.Where(f => f.Severity != Autodesk.Revit.DB.FailureSeverity.Warning).ToList();
        var warnings   = failures.Where(f => f.Severity == Autodesk.Revit.DB.FailureSeverity.Warning).ToList();

        if (hardErrors.Count > 0)
        {
            sb.AppendLine($" due to {hardErrors.Count} Revit error(s):");
            foreach (RevitFailureInfo f in hardErrors)
            {
                sb.AppendLine($"  • {f}");
            }
        }
        else
        {
            // Reached when Commit did not succeed, yet no non-warning failure was collected.
            sb.AppendLine(" (Revit requested rollback with no explicit errors).");
        }

        if (warnings.Count > 0)
        {
            sb.AppendLine($"  Suppressed {warnings.Count} warning(s):");
            foreach (RevitFailureInfo f in warnings)
            {
                sb.AppendLine($"    – {f}");
            }
        }

        // TrimEnd drops the trailing newline left by the last AppendLine.
        return sb.ToString().TrimEnd();
    }

    /// <summary>
    /// Write context handed to the action while the transaction is open.
    /// Implements <see cref="IRevitWriteContext"/>.
    /// </summary>
    private sealed class WriteContext : IRevitWriteContext
    {
        public Document Document { get; }

        public WriteContext(Document document)
        {
            Document = document;
        }
    }
}
