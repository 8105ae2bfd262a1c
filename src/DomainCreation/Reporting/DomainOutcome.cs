using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace RevitApiDLL.DomainCreation.Reporting;

/// <summary>
/// Outcome for a single domain in a batch deployment.
/// <para>
/// A deployment outcome is exactly one of:
/// <list type="bullet">
/// <item>Success: the strategy ran and created the physical and analytical elements.</item>
/// <item>Failure: the strategy threw an exception, carrying the strategy name so the report can say which one.</item>
/// </list>
/// </para>
/// </summary>
public abstract record DomainOutcome
{
  /// <summary>
  /// The private constructor means only the nested records can derive, so every outcome is exactly
  /// Success or Failure.
  /// </summary>
  private DomainOutcome() { }

  public sealed record Success(Element Physical, AnalyticalPanel Analytical)
    : DomainOutcome();

  public sealed record Failure(string StrategyName, Exception Error)
    : DomainOutcome();
}
