namespace Cyotek
{
  /// <summary>
  /// Indicates the smallest unit to consider when performing <see cref="DateTimeHelper.TruncateDateTime">TruncateDateTime</see> operations.
  /// </summary>
  public enum TruncateDateTimeComponent
  {
    /// <summary>
    /// No specific smallest unit.
    /// </summary>
    None,

    /// <summary>
    /// Milliseconds are the smallest unit.
    /// </summary>
    Milliseconds,

    /// <summary>
    /// Seconds are the smallest unit.
    /// </summary>
    Seconds
  }
}
