/*
 * Configures an options-based command for the add-in manager, giving it a menu key, small image,
 * translated text with accelerator 'm' and a translated dialog title.
 */
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [Localizable(true)]
  public class AddinManagerCommand : OptionsCommandBase
  {
    #region Constructors

    public AddinManagerCommand()
      : base(CommandNames.AddinManager, MenuKeys.AddinManagerMenu)
    {
      this.SmallImageName = ImageKeys.Addins;
      this.Text = TranslationProvider.Translate(TranslationIds.AddinManagerCommandText, 'm');
      this.DialogTitle = TranslationProvider.Translate(TranslationIds.AddinManagerDialogTitle);
    }

    #endregion
  }
}
