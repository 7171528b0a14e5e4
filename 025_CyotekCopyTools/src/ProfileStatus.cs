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
    Cancelled
  }
}
