/*
 * Edit command tied to the EditDelete application action, with the Delete key, accelerator 'd' and
 * the EditDeleteImage image.
 */
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class EditDeleteCommand : EditCommand
  {
    #region  Constructors

    public EditDeleteCommand(IApplication application)
      : base(application, "EditDeleteCommand_Text", ApplicationAction.EditDelete)
    {
      this.Accelerator = 'd';
      this.ShortcutKeys = System.Windows.Forms.Keys.Delete;
      this.SmallImageName = "EditDeleteImage";
    }

    #endregion
  }
}
