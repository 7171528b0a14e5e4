/// <summary>
/// Hidden string table: each entry returns its key as text.
/// </summary>
internal static class aa
{
  #region Methods

  public static string tm(int key)
  {
    return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
  }

  #endregion
}
