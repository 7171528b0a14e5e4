// Stand-in for the hidden string table the designer code calls (ResourceStrings.fk): it returns the key as text.
internal static class ResourceStrings
{
  #region Static Methods

  public static string fk(int key)
  {
    return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
  }

  #endregion
}
