/*
 * Opens a swatch editing dialog seeded with the settings and the chosen entry, then writes the
 * edited color back to that index.
 */
using System.Windows.Forms;
using Cyotek.ColorPaletteEditor.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  public class EditSwatchCommand : SwatchCommand
  {
    #region Constructors

    public EditSwatchCommand()
      : base(CommandNames.EditSwatch)
    {
      this.ShortcutKeys = Keys.E | Keys.Control;
      this.SmallImageName = Icons.Pencil;
      this.Accelerator = 'e';
    }

    #endregion Constructors

    #region Methods

    protected override void Execute(ColorPalette palette, int index)
    {
      using (EditSwatchDialog dialog = new EditSwatchDialog(this.Settings, palette[index]))
      {
        // The palette changes only when Run reports success, and ReplaceColor also receives an
        // operation name taken from the resources.
        if (dialog.Run())
        {
          palette.ReplaceColor(index, dialog.NewColor, Resources.ChangeColorOperationName);
        }
      }
    }

    #endregion Methods
  }
}
