namespace RevitApiDLL.DomainCreation.Exceptions;

/// <summary>
/// Raised when a Revit lookup the resolver depends on returns nothing — e.g. the
/// active document has no <c>Level</c> element, or a material index is not bound
/// to a material in the project.
/// </summary>
public sealed class MissingProjectDataException : DomainMappingException
{
    /// <inheritdoc cref="DomainMappingException(string, string, Exception)"/>
    public MissingProjectDataException(string message, string operationSource, Exception? inner = null)
        : base(message, operationSource, inner)
    {
    }
}
