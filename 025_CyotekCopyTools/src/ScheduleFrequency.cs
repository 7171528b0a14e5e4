namespace Cyotek.CopyTools
{
  /// <summary>
  /// Manual is zero, so an unset frequency never runs automatically. The interval members name no
  /// period length; WhenFilesChange, AfterProfile and WhenOnline run on events rather than time.
  /// </summary>
  public enum ScheduleFrequency
  {
    /// <summary>
    /// Manual only.
    /// </summary>
    Manual,

    /// <summary>
    /// Automatically run once every few minutes.
    /// </summary>
    EveryFewMinutes,

    /// <summary>
    /// Automatically run once every few hours.
    /// </summary>
    EveryFewHours,

    /// <summary>
    /// Automatically run once a day.
    /// </summary>
    Daily,

    /// <summary>
    /// Automatically run once every few days.
    /// </summary>
    EveryFewDays,

    /// <summary>
    /// Automatically run when a monitored file is changed.
    /// </summary>
    WhenFilesChange,

    /// <summary>
    /// Automatically run after completion of another profile
    /// </summary>
    AfterProfile,

    /// <summary>
    /// Automatically run after network connectivity is available
    /// </summary>
    WhenOnline,

    /// <summary>
    /// Automatically run once, at the next run time.
    /// </summary>
    Once,

    /// <summary>
    /// Automatically run when the program starts.
    /// </summary>
    Startup,

    // names used by the editors (029)
    None = Manual,
    AfterTask = AfterProfile
  }
}
