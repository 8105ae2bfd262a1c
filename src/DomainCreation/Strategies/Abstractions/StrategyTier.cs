/*
 * Classifies strategies as native or custom, the two tiers that TierPolicy chooses between.
 */
namespace RevitApiDLL.DomainCreation.Strategies.Abstractions;

public enum StrategyTier
{
    Native,
    Custom,
}
