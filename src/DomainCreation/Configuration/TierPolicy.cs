/*
 * How native and custom strategy tiers are used: prefer one tier, or allow only one.
 */
namespace RevitApiDLL.DomainCreation.Configuration;

public enum TierPolicy
{
    NativePreferred,
    NativeOnly,
    CustomOnly,
    CustomPreferred
}
