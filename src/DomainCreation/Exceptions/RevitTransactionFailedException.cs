using RevitApiDLL.DomainCreation.Infrastructure.Transactions;

namespace RevitApiDLL.DomainCreation.Exceptions;

/// <summary>
/// Raised when a Revit <c>Transaction</c> that was started to host an import step
/// committed with a non-<c>Committed</c> status or had to be rolled back due to one
/// or more hard Revit failures.
///
/// <para>
/// The <see cref="RevitFailures"/> list lets callers see exactly which failures
/// triggered the rollback, which is essential for diagnosing issues that only
/// surface when the active document rejects a particular element.
/// </para>
/// </summary>
public sealed class RevitTransactionFailedException : DomainMappingException
{
    /// <summary>
    /// Failures harvested by <see cref="TransactionFailuresPreprocessor"/> during the
    /// transaction. Never null; empty when the failure did not originate in the
    /// Revit failure pipeline.
    /// </summary>
    public IReadOnlyList<RevitFailureInfo> RevitFailures { get; }

    /// <inheritdoc cref="DomainMappingException(string, string, Exception)"/>
    /// <param name="revitFailures">
    /// Snapshot of every failure message recorded during the
    /// transaction.  Pass <c>Array.Empty&lt;RevitFailureInfo&gt;()</c> for failures
    /// that did not originate in the Revit failure pipeline.
    /// </param>
    public RevitTransactionFailedException(
        string message,
        string operationSource,
        IReadOnlyList<RevitFailureInfo> revitFailures,
        Exception? inner = null)
        : base(message, operationSource, inner)
    {
        // Null becomes an empty array, which keeps the never-null rule on RevitFailures. The
        // runners pass an empty list when the failure came from outside Revit failure processing,
        // such as a failed group or rollback.
        RevitFailures = revitFailures ?? Array.Empty<RevitFailureInfo>();
    }
}
