// Stand-in for the hidden string table that the image-list lookups call: it returns the key as text.
internal static class StringTable
{
  #region Static Methods

  public static string u(int key)
  {
    return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
  }

  #endregion
}
