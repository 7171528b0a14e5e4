/*
 * Opens the active document's path in Windows Explorer, using the path that the containing-folder
 * base class passes to Shell.
 */
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoRegister]
  public class OpenActiveDocumentContainingFolderCommandExplorer : OpenActiveDocumentContainingFolderCommand
  {
    #region  Constructors

    public OpenActiveDocumentContainingFolderCommandExplorer(IApplication application)
      : base(application, "OpenActiveDocumentContainingFolderCommandExplorer_Text")
    {
      this.Accelerator = 'o';
    }

    #endregion

    #region  Methods

    protected override void Shell(string path)
    {
      WindowsExplorer.OpenObjectInExplorer(path);
    }

    #endregion
  }
}
