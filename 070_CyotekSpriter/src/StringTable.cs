// The hidden string lookup the 070 settings call (StringTable.u(n)); the key is given back as its text.

internal static class StringTable
{
  #region Static Methods

  public static string u(int key)
  {
    return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
  }

  #endregion
}
