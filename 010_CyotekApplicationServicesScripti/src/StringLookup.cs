namespace Cyotek.ApplicationServices.Scripting
{
  /// <summary>
  /// Hidden string lookup: each call returns its key as text.
  /// </summary>
  internal static class StringLookup
  {
    #region Static Methods

    public static string GetString(int key)
    {
      return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    #endregion
  }
}
