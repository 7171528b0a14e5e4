/*
 * Defines a command that opens a properties dialog for one selected effect. The effect is taken
 * from the application's current effect selection, and nothing happens when that selection is
 * empty.
 */
using System.Linq;
using Cyotek.ApplicationServices;
using Cyotek.Spriter.ApplicationServices;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class ViewEffectPropertiesCommand : CommandBase
  {
    #region Constructors

    public ViewEffectPropertiesCommand()
      : base("Application.View.EffectProperties")
    {
      this.Text = "Effect Properties";
      this.SmallImageName = "cog";
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      Effect effect;

      // The cast assumes the host application implements ISpriterApplication. With several effects
      // selected, only the last one is used, and LastOrDefault gives null when none are selected.
      effect = ((ISpriterApplication)this.Application).SelectedEffects.LastOrDefault();

      // With no selection there is nothing to edit, so no dialog is shown.
      if (effect != null)
      {
        ProjectHelpers.ShowPropertiesDialog(effect);
      }
    }

    #endregion
  }
}
