namespace Cyotek.CopyTools
{
  /// <summary>
  /// None of the shown members dictates transitions; NotStarted is zero, the default for new
  /// values.
  /// </summary>
  public enum ProfileStatus
  {
    NotStarted,
    Queued,
    InProgress,
    Completed,
    Failed,
    Cancelled,
    CompletedWithErrors,
    Cancelling,
    // names used by the client (001) and editors (029)
    None = NotStarted,
    Waiting = Queued,
    Running = InProgress,
    PartiallyCompleted = CompletedWithErrors
  }
}
