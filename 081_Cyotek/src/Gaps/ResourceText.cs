// Stand-in for the hidden string table that AnalyticsBootstrap calls: it returns the key as text.
internal static class ResourceText
{
  #region Static Methods

  public static string GetString(int key)
  {
    return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
  }

  #endregion
}
