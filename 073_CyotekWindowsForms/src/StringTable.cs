/// <summary>
/// Hidden string lookup: each call returns its key as text.
/// </summary>
internal static class StringTable
{
  #region Methods

  public static string bgv(int key)
  {
    return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
  }

  public static string GetString(int key)
  {
    return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
  }

  #endregion Methods
}
