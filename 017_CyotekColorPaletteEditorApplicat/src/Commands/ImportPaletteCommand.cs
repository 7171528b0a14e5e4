/*
 * Opens the import dialog with the application's palette and settings, after the base Execute has
 * run. Any importing is left to the dialog, and this command ignores the dialog's result.
 */
using Cyotek.ColorPaletteEditor.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  public class ImportPaletteCommand : PaletteCommand
  {
    #region Constructors

    public ImportPaletteCommand()
      : base("Import_Palette")
    {
      this.SmallImageName = "Import16.png";
      this.Accelerator = 'i';
    }

    #endregion
    #region Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      using (var dialog = new ImportPaletteDialog(this.Application.Palette, this.Settings))
      {
        dialog.Run();
      }
    }

    #endregion
  }
}
