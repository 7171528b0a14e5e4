using System;
using System.Collections.Generic;
using Cyotek.Collections;

namespace Cyotek
{
  /// <summary>
  /// Contains extensions methods for arrays and collections.
  /// </summary>
  public static class ArrayExtensions
  {
    #region Methods

    /// <summary>
    /// Determines whether all elements in a sequence are unique according to the default equality comparer.
    /// </summary>
    /// <typeparam name="T">The type of the elements of source.</typeparam>
    /// <param name="source">The sequence to check for uniqueness.</param>
    /// <returns><c>true</c> if all elements in a sequence are unique; otherwise <c>false</c>.</returns>
    public static bool AreAllUnique<T>(this IEnumerable<T> source)
    {
      return AreAllUnique(source, EqualityComparer<T>.Default);
    }

    /// <summary>
    /// Determines whether all elements in a sequence are unique according to a specified comparer.
    /// </summary>
    /// <typeparam name="T">The type of the elements of source.</typeparam>
    /// <param name="source">The sequence to check for uniqueness.</param>
    /// <param name="comparer">The comparer to test the equality of elements about.</param>
    /// <returns><c>true</c> if all elements in a sequence are unique according to a specified comparer; otherwise <c>false</c>.</returns>
    /// <remarks>A null <paramref name="comparer"/> will use the equality comparer for T.</remarks>
    public static bool AreAllUnique<T>(this IEnumerable<T> source, IEqualityComparer<T> comparer)
    {
      bool result;
      T[] items;
      int len;

      comparer = comparer ?? EqualityComparer<T>.Default;
      // Arrays are used as they are; other sequences are materialised once so they can be indexed.
      items = source as T[] ?? source.ToArray();
      len = items.Length;
      result = true;

      for (int i = 0; i < len; i++)
      {
        T item = items[i];

        // Compares every pair twice, so the cost grows with the square of the count; the break
        // only leaves the inner loop, so the outer loop still runs to the end.
        for (int j = 0; j < len; j++)
        {
          if (i != j && comparer.Equals(item, items[j]))
          {
            result = false;
            break;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Determines whether an array contains an integer.
    /// </summary>
    /// <param name="items">The items to check against.</param>
    /// <param name="match">The item to look for.</param>
    /// <returns>
    ///   <c>true</c> if the specified items contains the match; otherwise, <c>false</c>.
    /// </returns>
    public static bool Contains(this int[] items, int match)
    {
      bool result = false;

      // A null array returns false instead of throwing.
      if (items != null)
      {
        for (int i = 0; i < items.Length; i++)
        {
          if (items[i] == match)
          {
            result = true;
            break;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Determines whether an array contains an integer.
    /// </summary>
    /// <param name="items">The items to check against.</param>
    /// <param name="match">The item to look for.</param>
    /// <returns>
    ///   <c>true</c> if the specified items contains the match; otherwise, <c>false</c>.
    /// </returns>
    public static bool Contains(this short[] items, short match)
    {
      bool result = false;

      if (items != null)
      {
        for (int i = 0; i < items.Length; i++)
        {
          if (items[i] == match)
          {
            result = true;
            break;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Determines whether an array contains an integer.
    /// </summary>
    /// <param name="items">The items to check against.</param>
    /// <param name="match">The item to look for.</param>
    /// <returns>
    ///   <c>true</c> if the specified items contains the match; otherwise, <c>false</c>.
    /// </returns>
    public static bool Contains(this long[] items, long match)
    {
      bool result = false;

      if (items != null)
      {
        for (int i = 0; i < items.Length; i++)
        {
          if (items[i] == match)
          {
            result = true;
            break;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Determines whether an array contains a character.
    /// </summary>
    /// <param name="items">The items to check against.</param>
    /// <param name="match">The item to look for.</param>
    /// <returns>
    ///   <c>true</c> if the specified items contains the match; otherwise, <c>false</c>.
    /// </returns>
    public static bool Contains(this char[] items, char match)
    {
      bool result = false;

      if (items != null)
      {
        for (int i = 0; i < items.Length; i++)
        {
          if (items[i] == match)
          {
            result = true;
            break;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Determines whether an array contains a byte.
    /// </summary>
    /// <param name="items">The items to check against.</param>
    /// <param name="match">The item to look for.</param>
    /// <returns>
    ///   <c>true</c> if the specified items contains the match; otherwise, <c>false</c>.
    /// </returns>
    public static bool Contains(this byte[] items, byte match)
    {
      bool result = false;

      if (items != null)
      {
        for (int i = 0; i < items.Length; i++)
        {
          if (items[i] == match)
          {
            result = true;
            break;
          }
        }
      }

      return result;
    }

    /// <summary>Determines whether an <see cref="Array"/> is empty.</summary>
    /// <typeparam name="T">The type of the elements of the array.</typeparam>
    /// <param name="source">The array to check.</param>
    /// <returns>
    ///   <c>true</c> if the specified array is empty; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsEmpty<T>(this T[] source)
    {
      // Null counts as empty.
      return source == null || source.Length == 0;
    }

    public static bool SequenceEqual(this byte[] first, byte[] second)
    {
      bool result;

      // Two nulls, or the same instance, are equal without comparing elements.
      if ((first == null && second == null) || (first == second))
      {
        result = true;
      }
      else if ((first == null && second != null) || (first != null && second == null) || (first.Length != second.Length))
      {
        result = false;
      }
      else
      {
        result = true;

        for (int i = 0; i < first.Length; i++)
        {
          if (first[i] != second[i])
          {
            result = false;
            break;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Converts the source to an Array, using optimized conversion methods if available.
    /// </summary>
    /// <typeparam name="T">The type of the elements of the array.</typeparam>
    /// <param name="source">The enumerable to convert.</param>
    /// <returns>
    /// The source converted into an Array.
    /// </returns>
    public static T[] ToArray<T>(this IEnumerable<T> source)
    {
      T[] items;

      // An array source is returned as the same instance, not a copy, so changes to the result
      // affect the source.
      items = source as T[];

      if (items == null)
      {
        List<T> list;

        list = source as List<T>;

        if (list != null)
        {
          // Empty collections return the shared empty array, so callers must not rely on getting a
          // new instance.
          items = list.Count > 0 ? list.ToArray() : EmptyArray<T>.Empty;
        }
        else
        {
          IList<T> ilist;

          ilist = source as IList<T>;

          if (ilist != null)
          {
            if (ilist.Count > 0)
            {
              items = new T[ilist.Count];
              ilist.CopyTo(items, 0);
            }
            else
            {
              items = EmptyArray<T>.Empty;
            }
          }
          else
          {
            ICollection<T> collection;

            collection = source as ICollection<T>;

            if (collection != null)
            {
              if (collection.Count > 0)
              {
                items = new T[collection.Count];
                collection.CopyTo(items, 0);
              }
              else
              {
                items = EmptyArray<T>.Empty;
              }
            }
            else
            {
              // A null source gives an empty array instead of throwing.
              if (source != null)
              {
                items = new List<T>(source).ToArray();
              }
              else
              {
                items = EmptyArray<T>.Empty;
              }
            }
          }
        }
      }

      return items;
    }

    #endregion Methods
  }
}
