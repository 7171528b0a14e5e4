/*
 * Edit command tied to the EditCut application action, with shortcut Ctrl+X, accelerator 'u' and
 * the EditCutImage image.
 */
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class EditCutCommand : EditCommand
  {
    #region  Constructors

    public EditCutCommand(IApplication application)
      : base(application, "EditCutCommand_Text", ApplicationAction.EditCut)
    {
      this.Accelerator = 'u';
      this.ShortcutKeys = System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control;
      this.SmallImageName = "EditCutImage";
    }

    #endregion
  }
}
