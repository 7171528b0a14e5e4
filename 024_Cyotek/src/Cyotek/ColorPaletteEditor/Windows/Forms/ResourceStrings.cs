// Hidden string lookup of the obfuscated build (class missing): never decoded; a key is returned as its own text.

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  internal static class ResourceStrings
  {
    #region Methods

    public static string Lookup(int key)
    {
      return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    #endregion
  }
}
