namespace Cyotek.ColorPaletteEditor.ApplicationServices
{
  /// <summary>
  /// Names of the palette editor's commands.
  /// </summary>
  internal static class CommandNames
  {
    #region Constants

    public const string AddSwatch = "Add_Swatch";

    public const string ComparePalettes = "Compare_Palettes";

    public const string DuplicateSwatch = "Duplicate_Swatch";

    public const string EditSwatch = "Edit_Swatch";

    public const string ImportExport = "Import_Export";

    #endregion
  }

  /// <summary>
  /// Names of the context menus the views show.
  /// </summary>
  internal static class Constants
  {
    #region Constants

    public const string ColorListContextMenu = "ColorListContextMenu";

    #endregion
  }

  /// <summary>
  /// Image names of the commands.
  /// </summary>
  internal static class Icons
  {
    #region Constants

    public const string ColorAdd = "ColorAdd16.png";

    public const string ColorCopy = "ColorCopy16.png";

    public const string ComparePalettes = "ComparePalettes16.png";

    public const string ImportExport = "ImportExport16.png";

    public const string Pencil = "Pencil16.png";

    #endregion
  }

  /// <summary>
  /// Image names of the commands shared with the image lists.
  /// </summary>
  internal static class ImageListManager
  {
    #region Nested Types

    internal static class Keys
    {
      #region Constants

      public const string ArrowMerge = "ArrowMerge16.png";

      public const string Copy = "Copy16.png";

      public const string Reorder = "Reorder16.png";

      public const string Template = "Template16.png";

      #endregion
    }

    #endregion
  }
}
