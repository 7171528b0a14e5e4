/*
 * Splits one filter collection into two mask sets, using the presence of a directory separator in
 * each filter as the test. Filters that contain a separator become directory masks, with a known
 * suffix removed and a fixed token added to either end that does not already hold '*'. Filters
 * without a separator pass through unchanged as file masks. A null or empty collection gives an
 * empty array from both methods.
 */
using Cyotek.Collections;
using Cyotek.IO;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Cyotek.CopyTools
{
  /// <summary>
  /// Provides various methods for working with filters.
  /// </summary>
  public static class FileSystemFiltering
  {
    #region Constants

    public const string AllFilesMask = "*.*";
    public static readonly string PrimaryDirectoryTerminationMask = System.IO.Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture) + global::aa.tm(17236);

    #endregion

    #region Methods

    public static string[] GetDirectoryFilters(FilterCollection filters)
    {
      string[] filterMasks;

      if (filters != null && filters.Count > 0)
      {
        List<string> list;

        list = new List<string>();

        for (int i = 0; i < filters.Count; i++)
        {
          string filter;

          filter = filters[i];

          // Only filters containing a separator count as directory filters; the rest are handled
          // by GetFileFilters.
          if (StringExtensions.ContainsAny(filter, Path.DirectorySeparators))
          {
            string item;
            int length;

            item = filter;

            // The suffix is stripped before the ends are checked, so the wrapping token goes on
            // the shortened text.
            if (item.EndsWith(global::aa.tm(17241)))
            {
              item = item.Substring(0, item.Length - global::aa.tm(17234).Length);
            }

            length = item.Length;
            // A filter that is empty after stripping is dropped, which also keeps the index checks
            // below in range.
            if (length > 0)
            {
              if (item[length - 1] != '*')
              {
                item += global::aa.tm(17238);
              }

              if (item[0] != '*')
              {
                item = global::aa.tm(17238) + item;
              }

              list.Add(item);
            }
          }
        }

        filterMasks = list.ToArray();
      }
      else
      {
        // Null or empty input returns the shared empty array instead of allocating a new one.
        filterMasks = EmptyArray<string>.Empty;
      }

      return filterMasks;
    }

    public static string[] GetFileFilters(FilterCollection filters)
    {
      string[] filterMasks;

      if (filters != null && filters.Count > 0)
      {
        List<string> list;

        list = new List<string>();

        for (int i = 0; i < filters.Count; i++)
        {
          string filter;

          filter = filters[i];

          // The exact inverse of the directory test, so each filter lands in one of the two sets.
          if (!StringExtensions.ContainsAny(filter, Path.DirectorySeparators))
          {
            list.Add(filter);
          }
        }

        filterMasks = list.ToArray();
      }
      else
      {
        filterMasks = EmptyArray<string>.Empty;
      }

      return filterMasks;
    }

    #endregion
  }
}
