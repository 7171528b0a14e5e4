// Hidden-string lookup of the crawler UI: the table is not in the part, so each key is its own text (stable).
internal static class EmbeddedStringTable
{
  #region Static Methods

  public static string LookupString(int key)
  {
    return key.ToString();
  }

  #endregion
}
