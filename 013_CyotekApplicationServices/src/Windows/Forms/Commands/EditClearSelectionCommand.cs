/*
 * Edit command tied to the EditClearSelection application action, with shortcut Ctrl+D,
 * accelerator 'l' and the ApplicationIcon image.
 */
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class EditClearSelectionCommand : EditCommand
  {
    #region  Constructors

    public EditClearSelectionCommand(IApplication application)
      : base(application, "EditClearSelectionCommand_Text", ApplicationAction.EditClearSelection)
    {
      this.Accelerator = 'l';
      this.ShortcutKeys = System.Windows.Forms.Keys.D | System.Windows.Forms.Keys.Control;
      this.SmallImageName = "ApplicationIcon";
    }

    #endregion
  }
}
