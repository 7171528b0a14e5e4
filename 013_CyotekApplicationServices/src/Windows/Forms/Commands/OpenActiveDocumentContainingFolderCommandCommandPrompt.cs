/*
 * Starts a command prompt whose working directory comes from the active document's path, for the
 * containing-folder command.
 */
using System.Diagnostics;
using Process = System.Diagnostics.Process;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoRegister]
  public class OpenActiveDocumentContainingFolderCommandCommandPrompt : OpenActiveDocumentContainingFolderCommand
  {
    #region  Constructors

    public OpenActiveDocumentContainingFolderCommandCommandPrompt(IApplication application)
      : base(application, "OpenActiveDocumentContainingFolderCommandCommandPrompt_Text")
    {
      this.Accelerator = 'c';
    }

    #endregion

    #region  Methods

    protected override void Shell(string path)
    {
      // cmd is started directly, with no shell lookup. A path that is an existing directory is
      // used as it is. Any other path, such as a document file, is reduced with GetDirectoryName.
      Process.Start(new ProcessStartInfo
                    {
                      UseShellExecute = false,
                      FileName = "cmd",
                      WorkingDirectory = IO.Directory.Exists(path) ? path : IO.Path.GetDirectoryName(path),
                    });
    }

    #endregion
  }
}
