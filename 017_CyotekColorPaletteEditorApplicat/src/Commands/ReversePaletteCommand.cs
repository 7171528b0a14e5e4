/*
 * Reverses the order of the colors in the current palette inside a single undo transaction.
 */
using Cyotek.Drawing;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  public class ReversePaletteCommand : PaletteCommand
  {
    #region Constructors

    public ReversePaletteCommand()
      : base("&ReversePalette")
    {
      this.Accelerator = 'v';
    }

    #endregion

    #region Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);
      int max;

      {
        ColorPalette palette = this.Application.Palette;

        using (palette.UndoManager.StartTransaction("Reverse Palette"))
        {
          using (palette.LockUpdates())
          {
            // A snapshot is needed because ReplaceColor writes into the palette being read. With
            // four colors, index 0 takes original index 3 and index 3 takes original index 0,
            // which the live palette would already have overwritten by then.
            ColorCollection originalPalette = palette.Palette.Clone();

            max = palette.Count;
            for (int i = 0; i < max; i++)
            {
              palette.ReplaceColor(i, originalPalette[(max - (i + 1))], "Reverse Palette");
            }
          }
        }
      }
    }

    #endregion
  }
}
