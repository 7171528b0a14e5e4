using System.Globalization;

namespace Cyotek.Slicr
{
  /// <summary>
  /// Stand-in for the hidden string table: the text of a key is the key itself.
  /// </summary>
  internal static class StringLookup
  {
    #region Static Methods

    public static string ih(int key)
    {
      return key.ToString(CultureInfo.InvariantCulture);
    }

    #endregion
  }
}
