/*
 * Holds the settings for domain creation: the family template path with the name of its material
 * parameter, and the selection setup that pairs a tier policy with conflict and exclusion rules.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Configuration.Rules;
using RevitApiDLL.DomainCreation.Strategies.Abstractions;
using RevitApiDLL.DomainCreation.Strategies;
using RevitApiDLL.DomainCreation.Data;

namespace RevitApiDLL.DomainCreation.Configuration;

//──────────────────────────────────────────────────────────────────────────────
// Configuration for creating Domain families from a template.
//──────────────────────────────────────────────────────────────────────────────
public sealed record DomainFamilyTemplateConfiguration( string TemplatePath, string MaterialParameterName );


public sealed class SelectionConfiguration
{
  public SelectionConfiguration( TierPolicy tierPolicy, IEnumerable<IConflictRule>? conflictRules = null,
      IReadOnlyList<IExclusionRule>? exclusionRules = null )
  {
    TierPolicy = tierPolicy;
    // Null rule sets become empty collections, so consumers can enumerate ConflictRules and
    // ExclusionRules without null checks.
    ConflictRules = conflictRules ?? [];
    ExclusionRules = exclusionRules ?? [];
  }

  public TierPolicy TierPolicy { get; }

  public IEnumerable<IConflictRule> ConflictRules { get; }

  public IEnumerable<IExclusionRule> ExclusionRules { get; }
}
