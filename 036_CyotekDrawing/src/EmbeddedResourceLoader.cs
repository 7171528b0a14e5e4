using System.Globalization;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Stand-in for the missing hidden-string lookup: returns the key as text.
  /// </summary>
  internal static class EmbeddedResourceLoader
  {
    #region Static Methods

    public static string LookupString(int key)
    {
      return key.ToString(CultureInfo.InvariantCulture);
    }

    #endregion
  }
}
