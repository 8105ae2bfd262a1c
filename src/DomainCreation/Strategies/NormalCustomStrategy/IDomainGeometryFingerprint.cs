/*
 * Computes a string fingerprint from a DomainFamilyGeometry.
 */
namespace RevitApiDLL.DomainCreation.Strategies.NormalCustomStrategy;

public interface IDomainGeometryFingerprint
{
    string Compute(DomainFamilyGeometry geometry);
}
