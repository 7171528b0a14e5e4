using System;
using System.Collections.Generic;

namespace Cyotek
{
  /// <summary>
  /// Provides a set of static methods for querying objects that
  /// implement <see cref="IEnumerable{T}"/>.
  /// </summary>
  /// <remarks>This class is not intended to replace the existing <see cref="IEnumerable{T}"/> extensions
  /// but to augment what is available.</remarks>
  public static class MoreEnumerable
  {
    #region Public Static Methods

    /// <summary>
    /// Returns distinct elements from a sequence according to a specified
    /// key selector function and using the default equality comparer to compare keys.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of source</typeparam>
    /// <typeparam name="TKey">The type of key to distinguish elements by</typeparam>
    /// <param name="source">The source sequence</param>
    /// <param name="keySelector">A function to extract the key for each element</param>
    /// <returns>A sequence consisting of distinct elements from the source sequence,
    /// comparing them by the specified key and using the default equality comparer to test for equality.</returns>
    ///
    /// <remarks>
    /// This operator uses deferred execution and streams the results, although
    /// a set of already-seen keys is retained. If a key is seen multiple times,
    /// only the first element with that key is returned.
    /// </remarks>

    public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
    {
      // Passing null leaves the HashSet on the default equality comparer for TKey.
      return DistinctBy(source, keySelector, null);
    }

    /// <summary>
    /// Returns distinct elements from a sequence according to a specified
    /// key selector function and using the specified equality comparer to compare keys.
    ///
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of source</typeparam>
    /// <typeparam name="TKey">The type of key to distinguish elements by</typeparam>
    /// <param name="source">The source sequence</param>
    /// <param name="keySelector">A function to extract the key for each element</param>
    /// <param name="comparer">An equality comparer to compare keys</param>
    /// <returns>A sequence consisting of distinct elements from the source sequence,
    /// comparing them by the specified key and using the specified equality comparer
    /// to test for equality.</returns>
    ///
    /// <remarks>
    /// This operator uses deferred execution and streams the results, although
    /// a set of already-seen keys is retained. If a key is seen multiple times,
    /// only the first element with that key is returned.
    /// </remarks>

    public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, IEqualityComparer<TKey> comparer)
    {
      // The checks run here, outside the iterator, so bad arguments throw at the call and not on
      // the first enumeration.
      if (source == null) throw new ArgumentNullException(nameof(source));
      if (keySelector == null) throw new ArgumentNullException(nameof(keySelector));

      // Null keys are allowed, since HashSet accepts a null entry.
      return DistinctByImpl(source, keySelector, comparer);
    }

    #endregion

    #region Implementation

    /// <summary>
    /// Nothing in this body runs until the result is enumerated. Each enumeration starts with a
    /// fresh key set, so enumerating again yields the same first-seen elements.
    /// </summary>
    private static IEnumerable<TSource> DistinctByImpl<TSource, TKey>(IEnumerable<TSource> source, Func<TSource, TKey> keySelector, IEqualityComparer<TKey> comparer)
    {
      HashSet<TKey> knownKeys = new HashSet<TKey>(comparer);
      foreach (TSource element in source)
      {
        // Add returns false for a key already in the set, so later duplicates are dropped and the
        // first element for each key wins. The selector runs once per element.
        if (knownKeys.Add(keySelector(element)))
        {
          yield return element;
        }
      }
    }

    #endregion
  }
}
