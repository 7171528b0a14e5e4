/*
 * Builds two tables of string pairs, one for file name items and one for folder items, with every
 * key and value fetched from ResourceLookup by number. Each call returns a new dictionary, so a
 * caller may change it without affecting later calls.
 */
using System.Collections.Generic;

namespace Cyotek.Slicr.Ui
{
  public static class ValueMenuDefinitions
  {
    #region Public Static Methods

    /// <summary>
    /// Adds fifteen pairs in order. Add throws ArgumentException if two keys resolve to the same
    /// string, so any change to the key numbers must keep them distinct. Values may repeat: 11114
    /// backs both the sixth and twelfth entries.
    /// </summary>
    public static IDictionary<string, string> GetFileNameItems()
    {
      Dictionary<string, string> results;

      results = new Dictionary<string, string>();
      results.Add(ResourceLookup.GetString(10047), ResourceLookup.GetString(10122));
      results.Add(ResourceLookup.GetString(10155), ResourceLookup.GetString(10205));
      results.Add(ResourceLookup.GetString(10544), ResourceLookup.GetString(10765));
      results.Add(ResourceLookup.GetString(10814), ResourceLookup.GetString(10798));
      results.Add(ResourceLookup.GetString(10823), ResourceLookup.GetString(10875));
      results.Add(ResourceLookup.GetString(11132), ResourceLookup.GetString(11114));
      results.Add(ResourceLookup.GetString(11136), ResourceLookup.GetString(11197));
      results.Add(ResourceLookup.GetString(11176), ResourceLookup.GetString(11217));
      results.Add(ResourceLookup.GetString(11201), ResourceLookup.GetString(11215));
      results.Add(ResourceLookup.GetString(11258), ResourceLookup.GetString(11236));
      results.Add(ResourceLookup.GetString(11284), ResourceLookup.GetString(11293));
      results.Add(ResourceLookup.GetString(11277), ResourceLookup.GetString(11114));
      results.Add(ResourceLookup.GetString(11312), ResourceLookup.GetString(11327));
      results.Add(ResourceLookup.GetString(11307), ResourceLookup.GetString(11345));
      results.Add(ResourceLookup.GetString(11356), ResourceLookup.GetString(11333));

      return results;
    }

    /// <summary>
    /// Follows the same pattern with three pairs, and a duplicate key would throw here too.
    /// </summary>
    public static IDictionary<string, string> GetFolderItems()
    {
      Dictionary<string, string> results;

      results = new Dictionary<string, string>();
      results.Add(ResourceLookup.GetString(11381), ResourceLookup.GetString(11360));
      results.Add(ResourceLookup.GetString(11414), ResourceLookup.GetString(11413));
      results.Add(ResourceLookup.GetString(11419), ResourceLookup.GetString(11392));

      return results;
    }

    #endregion Public Static Methods
  }
}
