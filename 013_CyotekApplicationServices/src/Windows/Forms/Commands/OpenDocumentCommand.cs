/*
 * Opens one or more documents, either from file names passed as arguments or from a multi-select
 * file dialog when no arguments are given. The dialog's filter comes from the configured file type
 * registry. Each chosen name goes through ShowDocument, which passes it to the application's
 * OpenDocument.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoRegister]
  public class OpenDocumentCommand : Command
  {
    #region Constructors

    public OpenDocumentCommand(IApplication application)
      : base(application, "OpenDocument")
    {
      this.Accelerator = 'o';
      this.SmallImageName = "Icons.Open.Small.png";
      this.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
    }

    #endregion

    #region Overridden Methods

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      // A null or empty argument list means the user has to choose files, so the dialog is shown;
      // otherwise the arguments are the file names.
      if (arguments == null || arguments.Length == 0)
      {
        using (OpenFileDialog dialog = new OpenFileDialog())
        {
          string[] fileNames;
          int index;

          dialog.Title = TranslationProvider.Translate("OpenDocument.Title");
          dialog.Filter = this.Application.Configuration.FileTypeRegistry.GetOpenDocumentFilter();
          index = 0;
          // With multi-select on, every selected file is opened in the order the dialog returns
          // it.
          dialog.Multiselect = true;

          if (dialog.ShowDialog() == DialogResult.OK)
          {
            fileNames = dialog.FileNames;

            // Nothing is opened if the dialog is cancelled.
            while (index < fileNames.Length)
            {
              string fileName;

              fileName = fileNames[index];
              this.ShowDocument(fileName);
              index++;
            }
          }

        }
      }
      else
      {
        foreach (object argument in arguments)
        {
          string fileName;

          // Arguments that are not strings, or are null or empty strings, are skipped, so a call
          // like Execute(source, 5, "a.txt", "") opens only "a.txt".
          fileName = argument as string;

          if (!string.IsNullOrEmpty(fileName))
          {
            this.ShowDocument(fileName);
          }
        }
      }
    }

    #endregion

    #region Private Methods

    private void ShowDocument(string fileName)
    {
      this.Application.OpenDocument(fileName);
    }

    #endregion
  }
}
