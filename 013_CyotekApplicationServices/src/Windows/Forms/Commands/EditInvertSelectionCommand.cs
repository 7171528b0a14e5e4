/*
 * Edit command tied to the EditInvertSelection application action, with shortcut Ctrl+I,
 * accelerator 'i' and the EditInvertSelectionImage image.
 */
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class EditInvertSelectionCommand : EditCommand
  {
    #region  Constructors

    public EditInvertSelectionCommand(IApplication application)
      : base(application, "EditInvertSelectionCommand_Text", ApplicationAction.EditInvertSelection)
    {
      this.Accelerator = 'i';
      this.ShortcutKeys = System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Control;
      this.SmallImageName = "EditInvertSelectionImage";
    }

    #endregion
  }
}
