/*
 * Opens the palette reordering dialog for the current palette, and is bound to Ctrl+Shift+S.
 */
using System.Windows.Forms;
using Cyotek.ColorPaletteEditor.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  public class ReorderPaletteCommand : PaletteCommand
  {
    #region Constructors

    public ReorderPaletteCommand()
      : base("&ReorderPalette")
    {
      this.SmallImageName = ImageListManager.Keys.Reorder;
      this.Accelerator = 's';
      this.ShortcutKeys = Keys.Control | Keys.Shift | Keys.S;
    }

    #endregion

    #region Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // The dialog receives the live palette and the editor settings, and it is disposed as soon
      // as Run returns.
      using (ReorderPaletteDialog dialog = new ReorderPaletteDialog(this.Application.Palette, this.Settings))
      {
        dialog.Run();
      }
    }

    #endregion
  }
}
