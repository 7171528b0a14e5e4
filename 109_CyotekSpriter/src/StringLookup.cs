// The hidden string lookup the 109 files call (ae.re(n)); the key is given back as its text, so a writer
// and a reader that share a key agree.

internal static class ae
{
  #region Static Methods

  public static string re(int key)
  {
    return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
  }

  #endregion
}
