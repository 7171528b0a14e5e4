/*
 * Static precondition checks that return normally when a value passes and otherwise throw a
 * standard argument exception naming the parameter. Null or empty input throws
 * ArgumentNullException, a range failure throws ArgumentOutOfRangeException carrying the rejected
 * value, and a stream lacking read, seek or write capability throws ArgumentException with a
 * resource message.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace Cyotek
{
  [ExcludeFromCodeCoverage]
  internal static class ArgumentGuard
  {
    #region Methods

    public static void RequireNotNull(object value, string name)
    {
      if (value == null)
      {
        throw new ArgumentNullException(name);
      }
    }

    /// <summary>
    /// An empty string is reported as ArgumentNullException, the same as null, not as
    /// ArgumentException.
    /// </summary>
    public static void RequireNotNullOrEmpty(string value, string name)
    {
      if (string.IsNullOrEmpty(value))
      {
        throw new ArgumentNullException(name);
      }
    }

    public static void RequireLongInRange(long value, long minimum, long maximum, string message, string name)
    {
      // Both bounds are inclusive: with minimum 1 and maximum 10, the values 1 and 10 pass and 11
      // throws.
      if (value < minimum || value > maximum)
      {
        throw new ArgumentOutOfRangeException(name, value, message);
      }
    }

    public static void RequireIntInRange(int value, int minimum, int maximum, string message, string name)
    {
      if (value < minimum || value > maximum)
      {
        throw new ArgumentOutOfRangeException(name, value, message);
      }
    }

    public static void RequireEnumInRange<T>(T value, T minimum, T maximum, string message, string name) where T : System.Enum
    {
      // Comparer<T>.Default orders enum values by their underlying numbers, so any value between
      // the bounds passes even if no member defines it.
      if (Comparer<T>.Default.Compare(value, minimum) < 0 || Comparer<T>.Default.Compare(value, maximum) > 0)
      {
        throw new ArgumentOutOfRangeException(name, value, message);
      }
    }

    public static void RequireReadable(Stream stream, string argumentName)
    {
      if (!stream.CanRead)
      {
        throw new ArgumentException(Resources.Ensure_Stream_CanRead, argumentName);
      }
    }

    public static void RequireSeekable(Stream stream, string argumentName)
    {
      if (!stream.CanSeek)
      {
        throw new ArgumentException(Resources.Ensure_Stream_CanSeek, argumentName);
      }
    }

    public static void RequireWritable(Stream stream, string argumentName)
    {
      if (!stream.CanWrite)
      {
        throw new ArgumentException(Resources.Ensure_Stream_CanWrite, argumentName);
      }
    }

    #endregion
  }
}
