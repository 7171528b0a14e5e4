namespace Cyotek.Windows.Forms.IndirectUi
{
  /// <summary>
  /// Hidden string lookup: each call returns its key as text.
  /// </summary>
  internal static class StringResources
  {
    #region Methods

    public static string GetString(int key)
    {
      return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    #endregion Methods
  }
}
