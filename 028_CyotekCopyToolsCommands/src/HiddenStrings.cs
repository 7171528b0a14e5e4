// Stand-in for the hidden string table the commands call (e.ay): it returns the key as text.
internal static class e
{
  #region Static Methods

  public static string ay(int key)
  {
    return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
  }

  #endregion
}
