// Hidden string lookup of the obfuscated build (class missing): never decoded; a key is returned as its own text.

namespace Cyotek.ColorPaletteEditor.ApplicationServices
{
  internal static class ResourceStrings
  {
    #region Methods

    public static string LookupString(int key)
    {
      return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    #endregion
  }
}
