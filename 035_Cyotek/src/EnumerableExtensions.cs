using System;
using System.Collections;
using System.Collections.Generic;

namespace Cyotek
{
  /// <summary>
  /// Provides extension methods for enumerables (collections).
  /// </summary>
  public static class EnumerableExtensions
  {
    #region Public Class Methods

    /// <summary>
    /// Returns the items of the specified sequence as a lazily evaluated enumerable.
    /// </summary>
    /// <param name="source">The sequence.</param>
    /// <returns>An enumerable that yields each item of <paramref name="source"/>.</returns>
    public static IEnumerable AsWeakEnumerable(this IEnumerable source)
    {
      // The iterator is lazy, so a null source throws only when enumeration starts, not at the
      // call; wrapping also hides the concrete collection type from callers that might cast it
      // back.
      foreach (object item in source)
      {
        yield return item;
      }
    }

    /// <summary>
    /// Applies a function to each element of a sequence.
    /// </summary>
    /// <typeparam name="T">The type of the items.</typeparam>
    /// <param name="items">The items.</param>
    /// <param name="modifier">A <see cref="T:System.Action`1"/> used to modify each element.</param>
    public static void Do<T>(this IEnumerable<T> items, Action<T> modifier)
    {
      // Runs eagerly on every item; an exception from the modifier stops the loop, leaving later
      // items untouched.
      foreach (T item in items)
      {
        modifier(item);
      }
    }

    #endregion
  }
}
