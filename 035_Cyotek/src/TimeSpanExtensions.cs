using System;
using System.Text;

namespace Cyotek
{
  /// <summary>
  /// Contains extension methods for the <see cref="TimeSpan"/> object.
  /// </summary>
  public static class TimeSpanExtensions
  {
    #region Static Methods

    /// <summary>
    /// Returns a friendly string representation of a <see cref="TimeSpan"/>.
    /// </summary>
    /// <param name="timeSpan">The time span.</param>
    /// <returns>A friendly, comma separated representation of the TimeSpan, for example: 1 hour, 32 minutes, 55 seconds</returns>
    /// <remarks>If the TimeSpan is zero then an empty String is returned.</remarks>
    public static string ToFriendlyString(this TimeSpan timeSpan)
    {
      // Only days, hours, minutes and seconds are shown. Parts that are zero are left out, and
      // milliseconds are ignored.
      StringBuilder result;
      int days;
      int hours;
      int minutes;
      int seconds;

      result = StringBuilderCache.Acquire(16);
      days = timeSpan.Days;
      hours = timeSpan.Hours;
      minutes = timeSpan.Minutes;
      seconds = timeSpan.Seconds;

      // A single day is written as "day" with no count, unlike the other units.
      if (days == 1)
        result.Append("day");
      else if (days > 1)
      {
        result.Append(days);
result.Append(" days");
      }

      if (hours > 0)
      {
        if (result.Length != 0)
          result.Append(", ");

        if (hours == 1)
          result.Append("1 hour");
        else
        {
          result.Append(hours);
          result.Append(" hours");
        }
      }

      if (minutes > 0)
      {
        if (result.Length != 0)
          result.Append(", ");

        if (minutes == 1)
          result.Append("1 minute");
        else
        {
          result.Append(minutes);
          result.Append(" minutes");
        }
      }

      if (seconds > 0)
      {
        if (result.Length != 0)
          result.Append(", ");

        if (seconds == 1)
          result.Append("1 second");
        else
        {
          result.Append(seconds);
          result.Append(" seconds");
        }
      }

      return StringBuilderCache.GetStringAndRelease(result);
    }

    /// <summary>
    /// Returns a friendly string representation of a duration.
    /// </summary>
    /// <param name="timeSpan">The time span.</param>
    /// <returns>A friendly representation of a duration, for example: 1:32:55</returns>
    public static string ToUnitString(this TimeSpan timeSpan)
    {
      return TimeSpanExtensions.ToUnitString(timeSpan, TimeSpanStringOptions.None);
    }

    /// <summary>
    /// Returns a friendly string representation of a duration.
    /// </summary>
    /// <param name="timeSpan">The time span.</param>
    /// <param name="useRounding">If <c>true</c> uses a round time representation. Otherwise, the seconds are never incremented used.</param>
    /// <returns>A friendly representation of a duration, for example: 1:32:55</returns>
    [Obsolete("Use version with flags")]
    public static string ToUnitString(this TimeSpan timeSpan, bool useRounding)
    {
      return ToUnitString(timeSpan, useRounding, false);
    }

    /// <summary>
    /// Returns a friendly string representation of a duration.
    /// </summary>
    /// <param name="timeSpan">The time span.</param>
    /// <param name="useRounding">If <c>true</c> uses a round time representation. Otherwise, the seconds are never incremented used.</param>
    /// <param name="showMilliseconds">If <c>true</c> then the duration includes milliseconds precision.</param>
    /// <returns>A friendly representation of a duration, for example: 1:32:55</returns>
    /// <seealso cref="TimeSpanStringOptions" />
    [Obsolete("Use version with flags")]
    public static string ToUnitString(this TimeSpan timeSpan, bool useRounding, bool showMilliseconds)
    {
      TimeSpanStringOptions options;
      
      options = TimeSpanStringOptions.None;

      if (useRounding)
        options |= TimeSpanStringOptions.Rounding;

      if (showMilliseconds)
        options |= TimeSpanStringOptions.IncludeMilliseconds;

      return ToUnitString(timeSpan, options);
    }

    /// <summary>
    /// Returns a friendly string representation of a duration.
    /// </summary>
    /// <param name="timeSpan">The time span.</param>
    /// <param name="options">A TimeSpanStringOptions enumeration specifying how the string should be formatted.</param>
    /// <returns>A friendly representation of a duration, for example: 1:32:55</returns>
    /// <seealso cref="TimeSpanStringOptions" />
    public static string ToUnitString(this TimeSpan timeSpan, TimeSpanStringOptions options)
    {
      StringBuilder result;
      string format;
      int days;
      int hours;
      int minutes;
      int seconds;
      int milliseconds;
      bool writeMilliseconds;

      result = StringBuilderCache.Acquire(16);
      format = "D2";
      days = timeSpan.Days;
      hours = timeSpan.Hours;
      minutes = timeSpan.Minutes;
      seconds = timeSpan.Seconds;
      milliseconds = timeSpan.Milliseconds;
      writeMilliseconds = (options & TimeSpanStringOptions.IncludeMilliseconds) != 0;

      // Rounding is applied to single fields with no carry beyond minutes. Over 500 ms adds a
      // second, and any seconds above 30 become an extra minute with zero seconds. So 1:45 becomes
      // 02:00.
      if ((options & TimeSpanStringOptions.Rounding) != 0)
      {
        if (milliseconds > 500)
          seconds += 1;
        if (seconds > 30)
        {
          seconds = 0;
          minutes += 1;
        }
      }

      if (days > 0)
      {
        result.Append(days);
        result.Append(':');
      }

      if (hours > 0 || minutes > 0)
      {
        result.Append(hours.ToString(format));
        result.Append(':');
      }

      // we need to write this if we have minutes or any previous numbers. Any number after this needs to be padded
      if (minutes > 0 || hours > 0 || days > 0 || !writeMilliseconds)
      {
        result.Append(minutes.ToString(format));
        result.Append(':');
      }

      // we always write seconds
      result.Append(seconds.ToString(format));

      if (milliseconds > 0 && writeMilliseconds )
      {
        result.Append('.');
        // Milliseconds are appended unpadded, so 5 ms gives ".5", not ".005".
        result.Append(milliseconds);
      }

      return StringBuilderCache.GetStringAndRelease(result);
    }
    #endregion
  }
}
