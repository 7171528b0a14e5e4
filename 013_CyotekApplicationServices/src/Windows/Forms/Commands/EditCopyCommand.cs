/*
 * Edit command tied to the EditCopy application action, with shortcut Ctrl+C, accelerator 'c' and
 * the EditCopyImage image.
 */
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class EditCopyCommand : EditCommand
  {
    #region  Constructors

    public EditCopyCommand(IApplication application)
      : base(application, "EditCopyCommand_Text", ApplicationAction.EditCopy)
    {
      this.Accelerator = 'c';
      this.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C;
      this.SmallImageName = "EditCopyImage";
    }

    #endregion
  }
}
