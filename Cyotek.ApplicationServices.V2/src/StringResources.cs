namespace Cyotek
{
  /// <summary>
  /// Stand-in for the missing hidden string lookup: the text of a key is the key itself, so a
  /// writer and a reader that share a key agree.
  /// </summary>
  internal static class StringResources
  {
    #region Methods

    public static string GetString(int key)
    {
      return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    #endregion
  }
}
