// The hidden string lookup the 072 files call (q.ui(n)); the key is given back as its text.

internal static class q
{
  #region Static Methods

  public static string ui(int key)
  {
    return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
  }

  #endregion
}
