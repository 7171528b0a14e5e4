namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  /// <summary>
  /// Base of the palette dialogs: the palette they work on and the editor settings.
  /// </summary>
  public class Dialog : Cyotek.Windows.Forms.Dialog
  {
    #region Properties

    public ColorPalette Palette { get; set; }

    public IPaletteEditorSettings Settings { get; set; }

    #endregion
  }
}
