/*
 * Wraps one image Effect as a command that applies it to every selected frame. The command name is
 * built from the effect's type name. The display text is localized only when the type is marked
 * localizable. Execute configures the effect once, using the first selected frame, and then
 * applies that single configuration token to each selected frame in turn. On success the effect
 * and its token are stored on the application as the last effect used.
 */
using System;
using System.Linq;
using Cyotek.ExceptionHandler;
using Cyotek.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Drawing.Imaging.Effects;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  [Cyotek.ApplicationServices.AutoRegister(false)]
  [Cyotek.Localizable(false)]
  public class ImageEffectCommand : AnimatorFrameCommand
  {
    #region Fields

    private Effect _effect;

    #endregion Fields

    #region Constructors

    public ImageEffectCommand(Cyotek.ApplicationServices.IApplication application, Effect effect)
      : base(application, "ImageEffectCommand_" + effect.GetType().Name)
    {
      this.Effect = effect;

      Type effectType = effect.GetType();

      if (TranslationProvider.IsLocalizable(effectType))
      {
        // The localized text key uses the same type name with a "Plugin_" prefix.
        this.Text = application.GetLocalizedString("Plugin_" + effectType.Name);
      }
    }

    #endregion Constructors

    #region Properties

    protected Effect Effect
    {
      get { return _effect; }
      set { _effect = value; }
    }

    #endregion Properties

    #region Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      Drawing.IAnimationFrame[] frames;
      IAnimatorApplication animatorApplication;

      base.Execute(commandSource, arguments);

      animatorApplication = this.Application;

      frames = this.Document.SelectedFrames.ToArray();

      if (frames.Length == 0)
      {
        MessageWindow.Show("Cannot apply effect to any frames. No frames have been selected.", this.Effect.DisplayName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
      }
      else
      {
        // One invalid frame blocks the whole batch, so the effect is applied either to all
        // selected frames or to none.
        if (frames.Any(f => !f.IsValid()))
        {
          MessageWindow.Show("Cannot apply effect to any frames. One or more frames contain invalid images.", this.Effect.DisplayName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
        }
        else
        {
          animatorApplication.SetStatusMessage("Applying Filter...");

          try
          {
            EffectConfigToken configToken;
            Effect effect;

            // The token starts as null and is filled in through ref by Configure.
            configToken = null;
            effect = this.Effect;

            // When Configure returns false, no frame is processed and LastEffect and
            // LastEffectConfiguration keep their previous values.
            if (EffectRunner.Configure(effect, frames[0], ref configToken))
            {
              for (int i = 0; i < frames.Length; i++)
              {
                this.ProcessFrame(frames[i], effect, configToken);
              }

              // These are recorded only after every frame has been processed without an exception.
              animatorApplication.LastEffect = effect;
              animatorApplication.LastEffectConfiguration = configToken;
            }
          }
          catch (Exception ex)
          {
            // An exception stops the loop, so frames processed before it stay changed.
            ExceptionManager.ProcessUserException(ex, "Apply Filter", "Unable to apply filter '{0}'", PluginSupportInfo.GetPluginSupportInfo(this.Effect).DisplayName);
          }

          // The status message is cleared on both the success and the failure path, because the
          // catch block does not rethrow.
          animatorApplication.SetStatusMessage(string.Empty);
        }
      }
    }

    /// <summary>
    /// Subclasses can override this per-frame step. By default it hands the frame and the shared
    /// token to EffectRunner.Apply.
    /// </summary>
    protected virtual void ProcessFrame(Drawing.IAnimationFrame frame, Effect effect, EffectConfigToken token)
    {
      EffectRunner.Apply(effect, frame, token);
    }

    #endregion Methods
  }
}
