/*
 * Exports the profiles. It asks for a destination file, copies the profile set's own file there
 * with Shell.Copy, and then shows the new file in Windows Explorer.
 */
using System.IO;
using System.Windows.Forms;
using Cyotek.IO;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Commands
{
  public class ExportProfilesCommand : CopyToolsCommand
  {
    #region  Constructors

    public ExportProfilesCommand()
      : base("copytools-exportprofiles")
    {
      this.Text = Strings.ExportProfilesCommand_Title;
      this.SmallImageName = "mnuExportProfiles";
      this.ToolTipText = Strings.ExportSelectedProfilesCommand_Tip;
    }

    #endregion

    #region  Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      string fileName;

      fileName = FileDialogHelpers.GetSaveFileName(Strings.ExportProfilesCommand_FileDialogTitle,
                                                   Strings.ProfileSetFilter,
                                                   Strings.ProfileSetExtension);

      // A null or empty file name skips the export entirely, so nothing is copied or opened.
      if (!string.IsNullOrEmpty(fileName))
      {
        // Only an IOException from the copy or the Explorer call is caught and shown in a message
        // window; any other exception reaches the caller.
        try
        {
          Shell.Copy(this.Application.ProfileSet.FileName, fileName);
          WindowsExplorer.OpenFileInExplorer(fileName);
        }
        catch (IOException ex)
        {
          MessageWindow.Show(ex);
        }
      }
    }

    #endregion
  }
}
