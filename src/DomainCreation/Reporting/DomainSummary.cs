namespace RevitApiDLL.DomainCreation.Reporting;

/// <summary>
/// Aggregated result of a batch domain deployment: total attempts, the split between
/// successes and failures, the failure breakdown by exception type, and the per-domain outcomes.
/// </summary>
/// <param name="Total">Total domains attempted.</param>
/// <param name="SuccessCount">Domains created.</param>
/// <param name="FailedCount">Domains that failed.</param>
/// <param name="FailedByExceptionType">Count of failures grouped by exception type.</param>
/// <param name="Outcomes">Every individual outcome, in processing order, for per-domain reporting/export.</param>
public sealed record DomainSummary(
    int Total,
    int SuccessCount,
    int FailedCount,
    IReadOnlyDictionary<Type, int> FailedByExceptionType,
    IReadOnlyList<DomainOutcome> Outcomes)
{
  /// <summary>
  /// Builds a summary from a list of outcomes by grouping failures by exception type.
  /// </summary>
  /// <param name="outcomes">All outcomes from the deployment.</param>
  /// <returns>The aggregated <see cref="DomainSummary"/>.</returns>
  public static DomainSummary From(IReadOnlyList<DomainOutcome> outcomes)
  {
    // This is a deferred query, enumerated twice below (count and grouping); both passes see the
    // same list.
    var failures = outcomes.OfType<DomainOutcome.Failure>();
    // Total counts every outcome, so SuccessCount plus FailedCount always equals Total.
    return new DomainSummary(
        outcomes.Count,
        outcomes.OfType<DomainOutcome.Success>().Count(),
        failures.Count(),
        failures
            .GroupBy(f => f.Error.GetType())
            .ToDictionary(g => g.Key, g => g.Count()),
        outcomes);
  }

  /// <summary>
  /// Produces a human-readable multi-line report suitable for a TaskDialog.
  /// </summary>
  /// <returns>Formatted summary text with per-category failure breakdown.</returns>
  public string FormatHumanReadable()
  {
    var lines = new List<string>
    {
      $"Total: {Total}   Success: {SuccessCount}   Failed: {FailedCount}",
    };
    // The category section is left out entirely when nothing failed, so a clean run prints a
    // single line.
    if (FailedByExceptionType.Count > 0)
    {
      lines.Add("Failures by category:");
      foreach (var (type, count) in FailedByExceptionType)
      {
        // Only the short type name is printed, so exception types with the same name in different
        // namespaces get separate lines with identical labels.
        lines.Add($"  • {type.Name}: {count}");
      }
    }
    return string.Join(Environment.NewLine, lines);
  }
}
