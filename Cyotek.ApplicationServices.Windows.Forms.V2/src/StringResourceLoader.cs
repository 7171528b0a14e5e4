namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Stand-in for the missing hidden string lookup: the text of a key is the key itself.
  /// </summary>
  internal static class StringResourceLoader
  {
    public static string LookupString(int key)
    {
      return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
  }
}
