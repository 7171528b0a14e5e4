/*
 * Removes all selected effects from the current project in one batch, after building a
 * confirmation text that names the effect when exactly one is selected. Removal runs while project
 * updates are locked, and the lock is released in a finally block even if RemoveRange throws.
 */
using System.Linq;
using Cyotek.ApplicationServices;
using Cyotek.Spriter.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class RemoveEffectCommand : CommandBase
  {
    public RemoveEffectCommand() : base(Constants.IdCommandRemoveEffect)
    {
      this.Text = Resources.RemoveEffectsCommand_Text;
      this.SmallImageName = Constants.ImageIdCommandRemoveEffect;
      this.ToolTipText = Resources.RemoveEffectsCommand_ToolTip;
    }

    #region Overrides

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      ISpriterApplication application;
      Effect[] effectsToRemove;

      application = (ISpriterApplication)this.Application;
      // Copying the selection to an array fixes the list of effects to remove before the project's
      // collection changes.
      effectsToRemove = application.SelectedEffects.ToArray();

      string text;

      if (effectsToRemove.Length == 1)
      {
        // One effect is formatted into the single-item message; zero or several use the generic
        // multiple-item message.
        text = string.Format(Resources.RemoveEffectCommand_ConfirmRemove, effectsToRemove[0]);
      }
      else
      {
        text = Resources.RemoveEffectCommand_ConfirmRemoveMultiple;
      }

      // The confirmation prompt appears only for the Internal source; any other source removes
      // without asking.
      if (commandSource != CommandSource.Internal || MessageWindow.Confirm(string.Format(Resources.RemoveEffectCommand_ConfirmRemoveDetailed, text), Resources.RemoveEffectCommand_ConfirmRemoveTitle))
      {
        SpriterProject project;
        IDeferredObservable deferred;

        application.StatusText = Resources.RemoveEffectCommand_ConfirmCancelledMessage;

        project = application.Project;
        deferred = project.LockUpdates();

        try
        {
          project.Effects.RemoveRange(effectsToRemove);
        }
        finally
        {
          deferred?.Dispose();
        }

        application.StatusText = string.Empty;
      }
    }

    #endregion
  }
}
