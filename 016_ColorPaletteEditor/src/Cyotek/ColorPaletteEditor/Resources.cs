namespace Cyotek.ColorPaletteEditor
{
  /// <summary>
  /// Texts of the palette document, colour text formatting and format filters.
  /// </summary>
  internal static class Resources
  {
    #region Constants

    public const string ColorEntry_Description = "{name} #{hexrgb}";

    public const string CPE0c7e5 = "Cannot find file '{0}'.";

    public const string CPE14a74 = "'{0}' is not in a known palette format.";

    public const string CPE3c40f = "|";

    public const string CPEae1dd = "All Files (*.*)|*.*";

    public const string CPEea446 = "All Palettes - ";

    #endregion
  }
}
