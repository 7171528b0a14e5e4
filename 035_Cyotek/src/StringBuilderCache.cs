using System;
using System.Text;

namespace Cyotek
{
  /// <summary>
  /// Provides static methods for using cached instances of <see cref="StringBuilder" />.
  /// </summary>
  /// <remarks>
  /// This class is for internal use only.
  /// </remarks>
  public static class StringBuilderCache
  {
    #region Constants

    /// <summary>
    /// Builders above this capacity are neither taken from nor returned to the cache, so large
    /// strings do not pin memory.
    /// </summary>
    private const int MaxBuilderSize = 360;

    #endregion

    #region Fields

    /// <summary>
    /// One cached builder per thread, so acquiring needs no locking.
    /// </summary>
    [ThreadStatic]
    private static StringBuilder _cachedInstance;

    #endregion

    #region Methods

    /// <summary>
    /// Returns an instance of a StringBuilder creating a new instance, if necessary.
    /// </summary>
    /// <param name="capacity">The suggested starting size of the StringBuilder.</param>
    /// <returns>A StringBuilder.</returns>
    public static StringBuilder Acquire(int capacity = 16)
    {
      StringBuilder sb = null;

      if (capacity <= MaxBuilderSize)
      {
        StringBuilder cached;

        cached = _cachedInstance;

        // A cached builder too small for the request stays cached and a new one is allocated.
        if (cached != null && capacity <= cached.Capacity)
        {
          // Cleared before handing out, so a second Acquire on the same thread gets a different
          // builder.
          _cachedInstance = null;
          cached.Length = 0;
          sb = cached;
        }
      }

      return sb ?? new StringBuilder(capacity);
    }

    /// <summary>
    /// Gets the string stored in a <see cref="StringBuilder" /> releasing it in the process.
    /// </summary>
    /// <param name="sb">The <see cref="StringBuilder" /> to retrieve the string from..</param>
    /// <returns>The contents of <paramref name="sb" />.</returns>
    public static string GetStringAndRelease(StringBuilder sb)
    {
      string result;

      result = sb.ToString();

      Release(sb);

      return result;
    }

    /// <summary>
    /// Release the StringBuilder so that it can be potentially reused without allocating a new one.
    /// </summary>
    /// <param name="sb">The StringBuilder being being released.</param>
    public static void Release(StringBuilder sb)
    {
      // A builder that grew past the limit while used is dropped; releasing twice or using it
      // after release shares one instance.
      if (sb.Capacity <= MaxBuilderSize)
      {
        _cachedInstance = sb;
      }
    }

    /// <summary>
    /// Gets the string stored in a <see cref="StringBuilder" /> releasing it in the process.
    /// </summary>
    /// <param name="sb">The <see cref="StringBuilder" /> to retrieve the string from.</param>
    /// <returns>The contents of <paramref name="sb" />.</returns>
    public static string ToStringAndRelease(this StringBuilder sb)
    {
      return GetStringAndRelease(sb);
    }

    #endregion
  }
}
