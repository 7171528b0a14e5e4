namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  /// <summary>
  /// Texts of the palette controls and dialogs.
  /// </summary>
  internal static class ControlStrings
  {
    #region Constants

    public const string ExampleDialogExplanation = "The file is sent to us with your comments so that support for its format can be added.";

    public const string ExampleDialogExtendedIntroduction = "This file could not be opened because its format is not supported. You can send it to us as an example of the format.";

    public const string ExampleDialogIntroduction = "Send us an example of a palette format that is not supported.";

    public const string TranslateButtonSubmit = "Submit";

    public const string TranslateCommentsMember = "Comments:";

    public const string TranslateExampleDialog = "Submit File Format";

    public const string TranslateExampleDialogExtended = "Unsupported File Format";

    public const string TranslateSourceMember = "File:";

    #endregion
  }

  /// <summary>
  /// Texts of the palette grid.
  /// </summary>
  internal static class SR
  {
    #region Constants

    public const string PaletteEditor_ToolTip_DefaultFormatSpecifier = "{name}\n#{hexrgb} ({r}, {g}, {b})";

    #endregion
  }

  /// <summary>
  /// One entry of completion.json, the template editor's completion list.
  /// </summary>
  internal sealed class CodeCompletionEntry
  {
    #region Properties

    public string Description { get; set; }

    public int ImageIndex { get; set; }

    public double Priority { get; set; }

    public string Text { get; set; }

    #endregion
  }
}
