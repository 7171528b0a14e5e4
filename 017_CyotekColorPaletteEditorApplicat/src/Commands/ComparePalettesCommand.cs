/*
 * Opens a modal comparison window for the application's current palette.
 */
using Cyotek.ColorPaletteEditor.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  public class ComparePalettesCommand : PaletteCommand
  {
    #region Constructors

    public ComparePalettesCommand()
      : base(CommandNames.ComparePalettes)
    {
      this.Accelerator = 'c';
      this.SmallImageName = Icons.ComparePalettes;
    }

    #endregion Constructors

    #region Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // The using block disposes the window once the modal ShowDialog call returns, whatever
      // result it returns.
      using (ComparePaletteWindow dialog = new ComparePaletteWindow(this.Application.Palette))
      {
        dialog.ShowDialog();
      }
    }

    #endregion Methods
  }
}
