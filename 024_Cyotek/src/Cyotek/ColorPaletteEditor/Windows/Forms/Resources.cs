namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  /// <summary>
  /// Resources of the palette dialogs.
  /// </summary>
  internal static class Resources
  {
    #region Nested Types

    /// <summary>
    /// Texts of the palette dialogs.
    /// </summary>
    internal static class Strings
    {
      #region Constants

      public const string Common_Cancel = "Cancel";

      public const string Common_GroupBoxHeader_Options = "Options";

      public const string Common_GroupBoxHeader_Preview = "Preview";

      public const string Common_OKButton = "OK";

      public const string Messages_ResizePaletteDialog_EntryCountLargerQuestion = "The new size is not larger than the palette; colours past the new size will be removed. Do you want to continue?";

      public const string Messages_ResizePaletteDialog_NoColorCount = "Please enter the number of colours.";

      public const string ResizePaletteDialog_BackgroundColorLabel = "Default colour:";

      public const string ResizePaletteDialog_EntryCountLabel = "Number of colours:";

      public const string ResizePaletteDialog_Title = "Resize Palette";

      #endregion
    }

    #endregion
  }
}
