namespace RevitApiDLL.DomainCreation.Exceptions;

/// <summary>
/// Raised when a domain object passed to a resolver or factory fails its
/// preconditions — e.g. a <see cref="DomainData"/> that has no boundary contour,
/// a missing <see cref="ThreePointDefinition"/>, or an unsupported geometry
/// segment type.
/// </summary>
public sealed class InvalidInputDataException : DomainMappingException
{
    /// <inheritdoc cref="DomainMappingException(string, string, Exception)"/>
    public InvalidInputDataException(string message, string operationSource, Exception? inner = null)
        : base(message, operationSource, inner)
    {
    }
}
