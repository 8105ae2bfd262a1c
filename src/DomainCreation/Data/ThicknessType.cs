/*
 * Domain thickness kinds: constant, or tapered in one or two directions.
 */
namespace RevitApiDLL.DomainCreation.Data;

public enum ThicknessType
{
    Constant,
    OneWayTapered,
    TwoWayTapered,
}
