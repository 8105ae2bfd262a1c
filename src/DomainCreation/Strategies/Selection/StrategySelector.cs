/*
 * Chooses exactly one creation strategy for a piece of domain data through a fixed pipeline:
 * capability check, policy exclusions, tier policy, then conflict rules. The strategy list and
 * configuration are supplied once and read on every call. When more than one strategy survives,
 * the conflict rules are tried in their configured order.
 */
namespace RevitApiDLL.DomainCreation.Strategies.Selection;

using System;
using System.Collections.Generic;
using System.Linq;
using RevitApiDLL.DomainCreation.Configuration;
using RevitApiDLL.DomainCreation.Configuration.Rules;
using RevitApiDLL.DomainCreation.Data;
using RevitApiDLL.DomainCreation.Exceptions;
using RevitApiDLL.DomainCreation.Strategies.Abstractions;

public sealed class StrategySelector
{
    private readonly List<IDomainCreatorStrategy> strategies;
    private readonly SelectionConfiguration config;
    public StrategySelector(
    List<IDomainCreatorStrategy> strategies,
    SelectionConfiguration config)
    {
        this.strategies = strategies;
        this.config = config;
    }

    public IDomainCreatorStrategy Select(DomainData data)
    {
        // Every strategy's CanHandle runs on each selection. If none matches, the data is reported
        // as unsupported geometry.
        var candidates = strategies.Where(s => s.CanHandle(data)).ToList();

        if (candidates.Count == 0)
            throw new UnsupportedGeometryException(
                "No strategy can handle this data.",
                nameof(StrategySelector));

        // A strategy is dropped as soon as any exclusion rule excludes it for this data.
        candidates = candidates
            .Where(s => !config.ExclusionRules.Any(r => r.ShouldExclude(s, data)))
            .ToList();

        if (candidates.Count == 0)
            throw new UnsupportedGeometryException(
                "All eligible strategies were excluded by policy rules.",
                nameof(StrategySelector));

        var filtered = ApplyTierPolicy(candidates);

        // A single survivor is returned without consulting the conflict rules.
        if (filtered.Count == 1)
            return filtered[0];

        // The first rule that returns a non-null strategy wins, and later rules are not asked.
        foreach (var rule in config.ConflictRules)
        {
            var resolved = rule.TryResolve(filtered, data);

            if (resolved != null)
                return resolved;
        }

        throw new InvalidOperationException(
            "Multiple strategies matched and no conflict rule resolved: " +
            string.Join(", ", filtered.Select(s => s.Name)));
    }

    /// <summary>
    /// NativeOnly and CustomOnly keep only that tier and can return an empty list. The Preferred
    /// policies narrow to the preferred tier only when it is present. For example, NativePreferred
    /// on [Native A, Custom B] gives [A], while on [Custom B, Custom C] it keeps both. Any other
    /// policy value keeps all candidates.
    /// </summary>
    private List<IDomainCreatorStrategy> ApplyTierPolicy(
    List<IDomainCreatorStrategy> candidates)
    {
        return config.TierPolicy switch
        {
            TierPolicy.NativeOnly =>
                candidates.Where(s => s.Tier == StrategyTier.Native).ToList(),

            TierPolicy.CustomOnly =>
                candidates.Where(s => s.Tier == StrategyTier.Custom).ToList(),

            TierPolicy.NativePreferred =>
                candidates.Any(s => s.Tier == StrategyTier.Native)
                    ? candidates.Where(s => s.Tier == StrategyTier.Native).ToList()
                    : candidates,

            TierPolicy.CustomPreferred =>
                candidates.Any(s => s.Tier == StrategyTier.Custom)
                    ? candidates.Where(s => s.Tier == StrategyTier.Custom).ToList()
                    : candidates,

            _ =>
                candidates
        };
    }
}
