using Autodesk.Revit.DB;

namespace RevitApiDLL.DomainCreation.Infrastructure.Transactions;

/// <summary>
/// Lightweight, immutable snapshot of a Revit failure immediately after it is thrown.
/// Captured before the failure framework can dismiss or resolve the posting,
/// because the underlying Autodesk FailureMessage object is inaccessible afterward.
/// </summary>
public sealed class RevitFailureInfo
{
  public FailureSeverity Severity { get; }
  public string Description { get; }
  public IReadOnlyList<long> FailingElementIds { get; }

  /// <summary>
  /// Internal, so instances are created only inside this assembly; the id list is stored as given,
  /// not copied.
  /// </summary>
  internal RevitFailureInfo(FailureSeverity severity, string description, IReadOnlyList<long> failingElementIds)
  {
    Severity = severity;
    Description = description;
    FailingElementIds = failingElementIds;
  }

  /// <summary>
  /// Element ids are appended only when there are any, e.g. "[Warning] text (elements: 12, 34)";
  /// with none, the text ends after the description.
  /// </summary>
  public override string ToString() =>
      $"[{Severity}] {Description}" +
      (FailingElementIds.Count > 0 ? $" (elements: {string.Join(", ", FailingElementIds)})" : string.Empty);
}
