namespace Cyotek.ColorPaletteEditor.Export.General
{
  /// <summary>
  /// Resources of the general export.
  /// </summary>
  internal static class Resources
  {
    #region Constants

    public const string DefaultFileExtension = "pal";

    #endregion
  }
}
