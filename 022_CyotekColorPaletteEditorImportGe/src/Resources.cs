namespace Cyotek.ColorPaletteEditor.Import.General
{
  /// <summary>
  /// Resources of the general import.
  /// </summary>
  internal static class Resources
  {
    #region Constants

    public const string GeneralImport_chm = "import-general.html";

    public const string GeneralImportProvider_Description = "Imports the colours of a palette file in any supported format.";

    public const string GeneralImportProvider_Title = "Palette file";

    #endregion
  }
}
