// Stand-in for the hidden string table that the WebView2 environment's lookups call: it returns the key as text.
internal static class ResourceStrings
{
  #region Static Methods

  public static string Lookup(int key)
  {
    return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
  }

  #endregion
}
