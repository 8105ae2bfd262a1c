/*
 * Domain eccentricity kinds: none, constant, one-way or two-way.
 */
namespace RevitApiDLL.DomainCreation.Data;

public enum EccentricityType
{
    NoEccentricity,
    Constant,
    OneWayEccentric,
    TwoWayEccentric,
}
