using System.Linq;

namespace Cyotek.Slicr.ApplicationServices
{
  /// <summary>
  /// Name helpers for new items.
  /// </summary>
  internal static class StringExtensions
  {
    #region Static Methods

    /// <summary>
    /// Returns the value, or the value with the first number that makes it unique among
    /// <paramref name="existing"/> ("New Template 2").
    /// </summary>
    public static string GetUniqueIncrement(this string value, string[] existing)
    {
      string result;
      int index;

      result = value;
      index = 1;

      while (existing.Contains(result))
      {
        index++;
        result = value + " " + index;
      }

      return result;
    }

    #endregion
  }
}
