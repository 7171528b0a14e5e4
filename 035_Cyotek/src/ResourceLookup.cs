namespace Cyotek
{
  /// <summary>
  /// Stand-in for the hidden string table: the text of a key is the key itself, so a writer and a
  /// reader that share a key agree.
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
