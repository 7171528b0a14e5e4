/*
 * Copies the path that the ActiveWindowPathCommand base hands to this override onto the clipboard
 * as text.
 */
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class CopyActiveDocumentFullPathCommand : ActiveWindowPathCommand
  {
    #region  Constructors

    public CopyActiveDocumentFullPathCommand(IApplication application)
      : base(application, "CopyActiveDocumentFullPathCommand_Text")
    {
      this.Accelerator = 'u';
    }

    #endregion

    #region  Methods

    protected override void Execute(string path)
    {
      ClipboardHelpers.CopyText(path);
    }

    #endregion
  }
}
