using Autodesk.Revit.DB;

namespace RevitApiDLL.DomainCreation.Infrastructure.Transactions;

/// <summary>
/// A <see cref="IFailuresPreprocessor"/> implementation that:
/// <list type="bullet">
///   <item>Records every failure message into <see cref="CollectedFailures"/>.</item>
///   <item>Silently deletes all <see cref="FailureSeverity.Warning"/> messages
///         so they never interrupt the batch import workflow.</item>
///   <item>Signals <see cref="FailureProcessingResult.ProceedWithRollBack"/>
///         when any non-warning failure occurred, so the transaction is
///         aborted with a clear, actionable error list.</item>
/// </list>
/// </summary>
internal sealed class TransactionFailuresPreprocessor : IFailuresPreprocessor
{
    /// <summary>
    /// The list only grows and nothing clears it, so one instance serves one transaction, as
    /// RevitTransactionRunner uses it.
    /// </summary>
    private readonly List<RevitFailureInfo> failures = new List<RevitFailureInfo>();

    /// <summary>Failures collected during the current transaction attempt.</summary>
    public IReadOnlyList<RevitFailureInfo> CollectedFailures => failures;

    /// <summary>True when at least one non-warning failure was recorded.</summary>
    public bool HasErrors => failures.Any(f => f.Severity != FailureSeverity.Warning);

    // -------------------------------------------------------------------------
    //  IFailuresPreprocessor
    // -------------------------------------------------------------------------

    /// <inheritdoc/>
    public FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor)
    {
        // The rollback decision uses only this call's messages, whereas HasErrors covers
        // everything recorded so far.
        var hasErrors = false;

        foreach (FailureMessageAccessor failure in failuresAccessor.GetFailureMessages())
        {
            FailureSeverity severity    = failure.GetSeverity();
            string          description = failure.GetDescriptionText();
            var             elementIds  = CollectElementIds(failure);

            // Record everything, even warnings – useful for diagnostics.
            failures.Add(new RevitFailureInfo(severity, description, elementIds));

            // Warnings are recorded before they are deleted, so the report still lists them as
            // suppressed.
            if (severity == FailureSeverity.Warning)
            {
                // Silently remove warnings so they do not interrupt the workflow.
                failuresAccessor.DeleteWarning(failure);
            }
            else
            {
                // Errors are left in place. One error is enough to request rollback of the whole
                // transaction.
                hasErrors = true;
            }
        }

        // Only abort if we found at least one hard error.
        return hasErrors ? FailureProcessingResult.ProceedWithRollBack : FailureProcessingResult.Continue;
    }

    // -------------------------------------------------------------------------
    //  Helpers
    // -------------------------------------------------------------------------

    private static IReadOnlyList<long> CollectElementIds(FailureMessageAccessor failure)
    {
        var ids = new List<long>();
        foreach (ElementId id in failure.GetFailingElementIds())
        {
            // Only the numeric id value is kept, so the record holds no ElementId objects.
            ids.Add(id.Value);
        }

        return ids;
    }
}
