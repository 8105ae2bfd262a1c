namespace RevitApiDLL.DomainCreation.Exceptions;

/// <summary>
/// Base for all typed exceptions raised by the domain-to-Revit translation pipeline.
///
/// <para>
/// Concrete subclasses pin down the specific failure that occurred during a
/// particular import step so that callers can surface actionable diagnostics
/// instead of generic <see cref="Exception"/> failures.
/// </para>
/// </summary>
public abstract class DomainMappingException : Exception
{
    /// <summary>
    /// Identifies the resolver or factory method that produced this exception
    /// (e.g. <c>"WallTypeResolver"</c>, <c>"LevelResolver"</c>), making it
    /// straightforward to trace a failure back to its source in production logs
    /// without inspecting stack frames.
    /// </summary>
    public string OperationSource { get; }

    /// <inheritdoc cref="DomainMappingException"/>
    /// <param name="message">Human-readable explanation of the failure.</param>
    /// <param name="operationSource">
    /// Name of the resolver/factory/service where the failure originated.
    /// </param>
    /// <param name="innerException">
    /// Optional root cause that should be attached to the exception chain.
    /// </param>
    protected DomainMappingException(string message, string operationSource, Exception? innerException = null)
        : base(message, innerException)
    {
        // A null source is stored as an empty string, so OperationSource is never null. Log and
        // diagnostic code can read it without a check, even when a caller passes null at runtime.
        OperationSource = operationSource ?? string.Empty;
    }
}
