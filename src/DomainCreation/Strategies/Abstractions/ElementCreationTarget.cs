/*
 * The Revit element kind a strategy creates: wall, floor, or unrestricted.
 */
namespace RevitApiDLL.DomainCreation.Strategies.Abstractions;

public enum ElementCreationTarget
{
    Wall,
    Floor,
    Unrestricted,
}
