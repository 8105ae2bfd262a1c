namespace RevitApiDLL.DomainCreation.Exceptions;

/// <summary>
/// Raised when a domain object carries geometry the resolver/factory cannot
/// translate.
/// </summary>
public sealed class UnsupportedGeometryException : DomainMappingException
{
    /// <inheritdoc cref="DomainMappingException(string, string, Exception)"/>
    public UnsupportedGeometryException(string message, string operationSource, Exception? inner = null)
        : base(message, operationSource, inner)
    {
    }
}
