namespace Cyotek.Slicr.Ui
{
  /// <summary>
  /// Stand-in for the hidden string table: the text of a key is the key itself.
  /// </summary>
  internal static class ResourceLookup
  {
    #region Static Methods

    public static string GetString(int key)
    {
      return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    #endregion
  }
}
