/*
 * Defines a command, bound to Ctrl+7, that brings the effects list viewer to the front. The viewer
 * is found through the shared service manager by a string key.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class ViewEffectsCommand : CommandBase
  {
    #region Constructors

    public ViewEffectsCommand()
      : base("Application.View.Effects")
    {
      this.Text = "E&ffects";
      this.SmallImageName = "camera-retro";
      this.ShortcutKeys = Keys.Control | Keys.D7;
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // The key has to match the name the effects list viewer is registered under, or the lookup
      // will not find that view.
      this.Application.ActivateView(ServiceManager.Current.ViewerManager["Cyotek.Spriter.ViewFile.EffectsList"]);
    }

    #endregion
  }
}
