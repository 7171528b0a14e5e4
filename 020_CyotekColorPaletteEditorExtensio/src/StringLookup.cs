// Hidden string lookup of the obfuscated build (class missing): never decoded; a key is returned as its own text.

internal static class StringLookup
{
  #region Methods

  public static string fl(int key)
  {
    return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
  }

  #endregion
}
