/*
 * Inserts a copy of the swatch at the index supplied by the base class directly after it, then
 * selects the copy.
 */
using System.Windows.Forms;
using Cyotek.Drawing;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  public class DuplicateSwatchCommand : SwatchCommand
  {
    #region Constructors

    public DuplicateSwatchCommand()
      : base(CommandNames.DuplicateSwatch)
    {
      this.ShortcutKeys = Keys.D | Keys.Control;
      this.SmallImageName = Icons.ColorCopy;
      this.Accelerator = 'u';
    }

    #endregion Constructors

    #region Methods

    protected override void Execute(ColorPalette palette, int index)
    {
      ColorEntry entry;
      int selectIndex;

      // If index is 4, the entry read from slot 4 is inserted at 5, and slot 5 is then selected.
      selectIndex = index + 1;
      entry = palette[index];

      palette.Insert(selectIndex, entry);

      this.Application.SelectedColorIndex = selectIndex;
    }

    #endregion Methods
  }
}
