/*
 * Domain kinds with explicit values 0 to 7, so casting an integer maps to the kind by number.
 */
namespace RevitApiDLL.DomainCreation.Data;

public enum DomainType
{
    Normal = 0,
    Airdeck = 1,
    Ribbed = 2,
    HollowCore = 3,
    CompositeRibbedSlab = 4,
    TrapezoidalSteelDeck = 5,
    CLT = 6,
    CustomStiffnessMatrix = 7,
}
