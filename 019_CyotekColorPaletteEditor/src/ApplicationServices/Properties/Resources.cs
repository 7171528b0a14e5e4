namespace Cyotek.ColorPaletteEditor.ApplicationServices.Properties
{
  /// <summary>
  /// Texts of the palette context menu.
  /// </summary>
  internal static class Resources
  {
    #region Constants

    public const string PaletteGridPopup_AddColorContext = "Add color";

    public const string PaletteGridPopup_CopyAsContext = "Copy as";

    #endregion
  }
}
