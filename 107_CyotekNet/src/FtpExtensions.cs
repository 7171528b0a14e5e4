/*
 * Helpers for the fixed invariant yyyyMMddHHmmss timestamp text and for rounding an integer up to
 * a power of two.
 */
using System;
using System.Globalization;

namespace Cyotek.Net
{
  internal static class FtpExtensions
  {
    #region Methods

    /// <summary>
    /// Always returns a power of two above the input: 5 gives 8, and 8 gives 16. Zero gives 0,
    /// because the bit smear wraps around.
    /// </summary>
    internal static int NextPowerOfTwo(this int val)
    {
      if (!val.IsPowerOfTwo())
      {
        return (int)(PowerOfTwo((uint)val));
      }
      else
      {
        return (int)(PowerOfTwo((uint)(val + 1)));
      }
    }

    internal static DateTime ToFtpDateTime(this string value)
    {
      return DateTime.ParseExact(value, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
    }

    internal static string ToFtpDateTimeString(this DateTime value)
    {
      return value.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
    }

    private static bool IsPowerOfTwo(this int x)
    {
      return (x != 0) && ((x & (x - 1)) == 0);
    }

    private static uint PowerOfTwo(uint v)
    {
      v--;
      v |= v >> 1;
      v |= v >> 2;
      v |= v >> 4;
      v |= v >> 8;
      v |= v >> 16;
      v++;

      return v;
    }

    #endregion
  }
}
