/*
 * Exports a palette by asking for a file name and format in a save dialog, then writing it with
 * the matching writable serializer once it passes validation. ShowCustomWizard stores the chosen
 * file name and filter index in the property bag, and Export reads them back, so the dialog must
 * have closed with OK before Export runs.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices.ImportExport;
using Cyotek.ColorPaletteEditor.Serialization;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.Export.General
{
  public class GeneralExport : ExportProvider<ColorPalette>
  {
    #region Public Constructors

    public GeneralExport()
    {
    }

    #endregion

    #region Public Properties

    public override string Description => Constants.ExportDescription;

    public override string Title => Constants.ExportTitle;

    public override WizardMode WizardMode => WizardMode.Custom;

    #endregion

    #region Public Methods

    public override void Export(ColorPalette value)
    {
      string filename;
      int index;
      ColorContainerSerializer serializer;

      filename = (string)this.PropertyBag[Constants.ExportFileName];
      index = (int)this.PropertyBag[Constants.ExportFilterIndex];
      // FilterIndex is one-based, so the first filter maps to provider 0. This relies on the save
      // filter listing the writable providers in the same order.
      serializer = SerializationManager.WritableProviders[index - 1];

      // Nothing is written if validation fails or the user cancels at the warnings.
      if (Client.PaletteExportValidator.ValidateExport(serializer, value.Serializer, value.Palette))
      {
        serializer.Serialize(filename, value.Palette);
      }
    }

    public override DialogResult ShowCustomWizard()
    {
      DialogResult result;

      using (SaveFileDialog sfd = new SaveFileDialog
                                  {
                                    Title = TranslationProvider.Translate(Constants.SaveTitle),
                                    DefaultExt = Resources.DefaultFileExtension,
                                    Filter = SerializationManager.DefaultSaveFilter
                                  })
      {
        result = sfd.ShowDialog();

        if (result == DialogResult.OK)
        {
          this.PropertyBag[Constants.ExportFileName] = sfd.FileName;
          this.PropertyBag[Constants.ExportFilterIndex] = sfd.FilterIndex;
        }
      }

      return result;
    }

    #endregion
  }
}
