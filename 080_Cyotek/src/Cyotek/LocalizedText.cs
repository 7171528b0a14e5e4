using System.Globalization;

/// <summary>
/// Stand-in for the hidden string table of the wizard (value names, a command name, a file name): the text of a key
/// is the key itself.
/// </summary>
internal static class LocalizedText
{
  #region Static Methods

  public static string gb(int key)
  {
    return key.ToString(CultureInfo.InvariantCulture);
  }

  #endregion
}
