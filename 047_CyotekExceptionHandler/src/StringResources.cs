namespace Cyotek.ExceptionHandler
{
  /// <summary>
  /// Stand-in for the missing hidden string lookup: the text of a key is the key itself.
  /// </summary>
  internal static class StringResources
  {
    #region Methods

    public static string GetCachedString(int key)
    {
      return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    #endregion
  }
}
