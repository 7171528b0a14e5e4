/*
 * Texts for the profile list's schedule column and image keys for a profile's run state.
 */
namespace Cyotek.CopyTools.Editors
{
  /// <summary>
  /// Schedule texts and state image keys of the profile list (missing from the part).
  /// </summary>
  internal static class S
  {
    #region Constants

    public const string CancelledImageKeyName = "Cancelled";

    public const string NA = "N/A";

    public const string ProcessFailedImageKeyName = "Failed";

    public const string RunningImageKeyName = "Running";

    /// <summary>
    /// These three suffixes start with a space so they can follow a schedule text, as in "Manual" +
    /// " (at startup)" giving "Manual (at startup)".
    /// </summary>
    public const string ScheduleFailSilently = " (ignore schedule)";

    public const string ScheduleRunAtShutdown = " (at shutdown)";

    public const string ScheduleRunAtStartup = " (at startup)";

    /// <summary>
    /// Ends with a space so the text that follows reads on directly after "After".
    /// </summary>
    public const string ScheduleTextAfter = "After ";

    public const string ScheduleTextManual = "Manual";

    public const string ScheduleTextOnce = "Once";

    public const string ScheduleTextStartup = "At startup";

    public const string WaitingImageKeyName = "Waiting";

    #endregion
  }
}
