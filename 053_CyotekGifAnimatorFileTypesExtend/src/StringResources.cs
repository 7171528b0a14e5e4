namespace Cyotek.GifAnimator.FileTypes.ExtendedImages
{
  /// <summary>
  /// Stand-in for the missing hidden string lookup: the text of a key is the key itself.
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
