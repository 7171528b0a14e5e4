/*
 * Defines a Save As command for the active document, passing SaveOption.SaveAs and a true flag to
 * SaveDocumentCommand, bound to Ctrl+Alt+S.
 */
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoRegister]
  public class SaveActiveDocumentAsCommand : SaveDocumentCommand
  {
    #region Constructors

    public SaveActiveDocumentAsCommand(IApplication application)
      : base(application, "SaveActiveDocumentAs", true, SaveOption.SaveAs)
    {
      this.Accelerator = 'a';
      this.ShortcutKeys = Keys.Control | Keys.Alt | Keys.S;
    }

    #endregion
  }
}
