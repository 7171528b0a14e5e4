namespace Cyotek
{
  /// <summary>
  /// Hidden string lookup: each call returns its key as text.
  /// </summary>
  internal static class StringResources
  {
    #region Methods

    public static string ch(int key)
    {
      return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    #endregion
  }
}
