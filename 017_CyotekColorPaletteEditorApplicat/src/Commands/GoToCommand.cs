/*
 * Moves the selection to a swatch chosen in a dialog, which receives the palette and the current
 * selected index. The selection changes only when the dialog is confirmed.
 */
using Cyotek.ColorPaletteEditor.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  public class GoToCommand : PaletteCommand
  {
    #region Constructors

    public GoToCommand()
      : base("Go_To_Swatch")
    {
      this.ShortcutKeys = System.Windows.Forms.Keys.G | System.Windows.Forms.Keys.Control;
      this.Accelerator = 'g';
    }

    #endregion

    #region Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      IPaletteEditorApplication application;

      base.Execute(commandSource, arguments);

      application = this.Application;

      using (var dialog = new GoToDialog(application.Palette, application.SelectedColorIndex))
      {
        if (dialog.Run())
        {
          // The index is set first, and the colour is read from the palette at that same index, so
          // the selected index and the selected colour match.
          application.SelectedColorIndex = dialog.GoToIndex;
          application.SelectedColor = application.Palette[dialog.GoToIndex];
        }
      }
    }

    #endregion
  }
}
