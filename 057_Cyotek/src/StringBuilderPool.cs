/*
 * Keeps one spare StringBuilder per thread. Rent reuses the spare, emptied, when both the
 * requested capacity and the spare allow it. Release stores a builder with a capacity of up to
 * 360, replacing any spare.
 */
using System;
using System.Text;

namespace Cyotek
{
  internal static class StringBuilderPool
  {
    #region Constants

    private const int _maxPoolSize = 360;

    #endregion

    #region Static Fields

    [ThreadStatic]
    private static StringBuilder _instance;

    #endregion

    #region Static Methods

    public static StringBuilder Rent(int capacity = 16)
    {
      StringBuilder result = null;

      if (capacity <= _maxPoolSize)
      {
        if (_instance != null)
        {
          StringBuilder sb = _instance;

          if (capacity <= sb.Capacity)
          {
            _instance = null;
            // Setting Length to zero discards earlier text but keeps the allocated capacity.
            sb.Length = 0;
            result = sb;
          }
        }
      }

      if (result == null)
      {
        result = new StringBuilder(capacity);
      }

      return result;
    }

    public static string ReleaseToString(StringBuilder builder)
    {
      string result;

      // The string is taken before Release because, once released, the same builder can be handed
      // out by the next Rent on this thread and emptied.
      result = builder.ToString();
      Release(builder);

      return result;
    }

    public static void Release(StringBuilder builder)
    {
      if (builder.Capacity <= _maxPoolSize)
      {
        _instance = builder;
      }
    }

    #endregion

    #region Extension Methods

    public static string ToStringAndRelease(this StringBuilder builder)
    {
      return ReleaseToString(builder);
    }

    #endregion
  }
}
