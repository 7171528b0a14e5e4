/*
 * Extension helpers that format a DateTime as long date plus long time, count its milliseconds
 * since 1 January 1970, and cut off its sub-second or sub-minute part while keeping its Kind.
 */
#region Using Directives

using System;
using System.Resources;

#endregion

namespace Cyotek
{
  /// <summary>
  /// Exposes general extension methods against the <see cref="DateTime"/> data type.
  /// </summary>
  public static class DateTimeExtensions
  {
    #region Public Static Methods

    public static string ToFullString(this DateTime value)
    {
      return value.ToLongDateString() + " " + value.ToLongTimeString();
    }

    public static long ToUnixMilliseconds(this DateTime value)
    {
      // The epoch has Kind Unspecified and Subtract compares raw ticks, so no UTC conversion
      // happens; the cast drops fractional milliseconds.
      return (long)value.Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds;
    }

    public static DateTime Truncate(this DateTime value, TruncateDateTimeComponent component)
    {
      if (component == TruncateDateTimeComponent.Milliseconds && value.Ticks % TimeSpan.TicksPerSecond > 0)
      {
        value = new DateTime(value.Ticks - (value.Ticks % TimeSpan.TicksPerSecond), value.Kind);
      }
      else if (component == TruncateDateTimeComponent.Seconds && (value.Second > 0 || value.Ticks % TimeSpan.TicksPerSecond > 0))
      {
        // Removes every tick past the whole minute, so 10:15:42.5 becomes 10:15:00; a value
        // already on the minute is returned unchanged.
        value = new DateTime(value.Ticks - (value.Ticks % TimeSpan.TicksPerMinute), value.Kind);
      }

      return value;
    }

    #endregion
  }
}
