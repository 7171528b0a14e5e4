// Stand-in for the hidden string table that the crawler's lookups call: it returns the key as text.
internal static class ResourceStrings
{
  #region Constants

  public const string SpiderNotReadyError = "The crawler is already busy.";

  #endregion

  #region Static Methods

  public static string ait(int key)
  {
    return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
  }

  public static string GetString(int key)
  {
    return ait(key);
  }

  #endregion
}

// Stand-in for a second hidden string table (NavigationHtmlLinkCrawler): it returns the key as text.
internal static class ba
{
  #region Static Methods

  public static string ait(int key)
  {
    return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
  }

  #endregion
}
