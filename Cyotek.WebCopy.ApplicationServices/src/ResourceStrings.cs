using System.Globalization;

/// <summary>
/// Stand-in for the hidden string table: the text of a key is the key itself.
/// </summary>
internal static class ResourceStrings
{
  #region Static Methods

  public static string GetResourceString(int key)
  {
    return key.ToString(CultureInfo.InvariantCulture);
  }

  #endregion
}
