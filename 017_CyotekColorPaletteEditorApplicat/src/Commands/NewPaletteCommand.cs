/*
 * Creates a fresh palette from a size and a default colour chosen in a dialog. Both the dialog and
 * Application.NewFile must succeed before the palette is touched.
 */
using Cyotek.ApplicationServices;
using Cyotek.ColorPaletteEditor.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  public class NewPaletteCommand : PaletteCommand
  {
    #region Constructors

    public NewPaletteCommand()
      : base("New_Palette")
    {
      this.ShortcutKeys = System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift;
      this.Accelerator = 'p';
      this.SmallImageName = "NewFile16.png";
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      using (var dialog = new NewPaletteDialog(this.Settings))
      {
        if (dialog.Run())
        {
          if (this.Application.NewFile())
          {
            // The undo history is cleared after initialising, so the initial fill cannot be
            // undone. The palette is then marked clean because nothing the user entered needs
            // saving.
            this.Application.Palette.Initialize(dialog.PaletteSize, dialog.DefaultColor);
            this.Application.UndoManager.Clear();
            this.Application.IsDirty = false;
          }
        }
      }
    }

    #endregion
  }
}
