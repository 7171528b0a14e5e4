using System;

namespace Cyotek
{
  /// <summary>
  /// Allows easy testing of time dependent code.
  /// </summary>
  public static class SystemTime
  {
    #region Static Properties

    /// <summary>
    /// Gets the current local date and time.
    /// </summary>
    public static DateTime Now
    {
      get
      {
        // The resolver is copied to a local so that another thread cannot clear it between the
        // null check and the call.
        Func<DateTime> function;

        function = SystemTime.UtcDateTimeResolver;

        return !ReferenceEquals(function, null) ? function().ToLocalTime() : DateTime.Now;
      }
    }

    /// <summary>
    /// When set, this returns the current UTC time for both properties. Now converts its result to
    /// local time, so the resolver must return UTC.
    /// </summary>
    public static Func<DateTime> UtcDateTimeResolver;

    /// <summary>
    /// Gets a <see cref="DateTime"/> object that is set to the current date and time on this computer, expressed as the Coordinated Universal Time (UTC).
    /// </summary>
    public static DateTime UtcNow
    {
      get
      {
        Func<DateTime> function;

        function = SystemTime.UtcDateTimeResolver;

        return !ReferenceEquals(function, null) ? function() : DateTime.UtcNow;
      }
    }

    #endregion
  }
}
