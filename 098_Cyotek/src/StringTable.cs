// Stand-in for the hidden string table that LinkCrawler calls: it returns the key as text.
internal static class StringTable
{
  #region Static Methods

  public static string Lookup(int key)
  {
    return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
  }

  #endregion
}
