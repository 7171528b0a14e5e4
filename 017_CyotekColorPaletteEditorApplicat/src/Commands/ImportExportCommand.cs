/*
 * Runs the generic import and export wizard against the current palette. The wizard is given the
 * current file name and a help topic. When the user finishes with OK and the wizard produced an
 * imported result, that result's palette is merged into the current one.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.ImportExport;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  public class ImportExportCommand : PaletteCommand
  {
    #region Constructors

    public ImportExportCommand()
      : base(CommandNames.ImportExport)
    {
      this.Accelerator = 'i';
      this.SmallImageName = Icons.ImportExport;
    }

    #endregion Constructors

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      ImportExportWizard<ColorPalette> wizard;
      IPaletteEditorApplication fileAdapter;
      ColorPalette palette;

      base.Execute(commandSource, arguments);

      fileAdapter = this.Application;
      palette = fileAdapter.Palette;
      wizard = new ImportExportWizard<ColorPalette>
        {
          CurrentFileName = fileAdapter.FileName,
          HelpTopic = Resources.ExportImportHelpTopic
        };

      // A cancelled wizard, or an export that leaves Imported null, leaves the palette untouched.
      if (wizard.Show(palette) == DialogResult.OK && wizard.Imported != null)
      {
        palette.Import(wizard.Imported.Palette, true);
      }
    }

    #endregion Methods
  }
}
