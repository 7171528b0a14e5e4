/*
 * Defines a command, bound to Ctrl+1, that activates the sprite image viewer. The viewer is
 * resolved by a string key through the shared service manager.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class ViewSpriteCommand : CommandBase
  {
    #region Constructors

    public ViewSpriteCommand()
      : base("Application.View.Sprite")
    {
      this.Text = "Sp&rite";
      this.SmallImageName = "image";
      this.ShortcutKeys = Keys.Control | Keys.D1;
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // This key must match the name the image viewer was registered with.
      this.Application.ActivateView(ServiceManager.Current.ViewerManager["Cyotek.Spriter.ViewFile.Image"]);
    }

    #endregion
  }
}
