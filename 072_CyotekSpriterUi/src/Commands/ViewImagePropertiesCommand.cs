/*
 * Opens the properties dialog for one selected image, together with the current project, or shows
 * an information message when no image is selected.
 */
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Spriter.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class ViewImagePropertiesCommand : CommandBase
  {
    #region *Constructors*

    public ViewImagePropertiesCommand()
      : base(Constants.CommandNames.ViewImageProperties)
    {
      this.Text           = Resources.ViewImagePropertiesCommand_Text;
      this.SmallImageName = Bitmaps.Properties;
    }

    #endregion

    #region Instance methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      ISpriterApplication application = (ISpriterApplication)this.Application;
      // LastOrDefault takes the last image when several are selected and returns null for an empty
      // selection. A null result leads to the message below instead of the dialog.
      SpriteImage image               = application.SelectedImages.LastOrDefault();

      if (image != null)
      {
        ProjectHelpers.ShowPropertiesDialog(image, application.Project);
      }
      else
      {
        MessageWindow.Show(Resources.ViewImagePropertiesCommand_NoImageSelected, Resources.ViewImagePropertiesCommand_NoImageSelectedTitle, MessageBoxIcon.Asterisk);
      }
    }

    #endregion
  }
}
