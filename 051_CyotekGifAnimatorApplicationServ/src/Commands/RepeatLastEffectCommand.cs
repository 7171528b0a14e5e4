/*
 * Re-applies the application's most recent effect, with its stored configuration, to the selected
 * frames. The command text is rebuilt from a localized format string and the effect's display name
 * whenever the last effect changes. The command is enabled only while a last effect exists. Errors
 * during application are reported through the exception manager instead of being propagated, and
 * the status message is cleared afterwards.
 */
using System;
using Cyotek.ApplicationServices;
using Cyotek.ExceptionHandler;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  [Localizable(false)]
  public class RepeatLastEffectCommand : AnimatorCommand
  {
    #region Constructors

    public RepeatLastEffectCommand(IApplication application)
      : base(application, "RepeatLastEffectCommand")
    {
      // Setting the text here gives the command a caption before any last-effect change is raised.
      this.UpdateText();
      this.ShortcutKeys = Keys.Control | Keys.F;
    }

    #endregion

    #region Properties

    protected override bool ShouldEnable
    {
      get { return base.ShouldEnable && this.Application.LastEffect != null; }
    }

    #endregion

    #region Methods

    public override void Attach(CommandBarItemType hostType, object host)
    {
      base.Attach(hostType, host);

      // Subscribing on attach lets the text and enabled state follow later effect changes; Dispose
      // removes this handler.
      this.Application.LastEffectChanged += this.ApplicationLastEffectChanged;
    }

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      this.Application.SetStatusMessage("Applying last used effect");

      try
      {
        // The selection is copied to an array, so the effect works on the frames selected at this
        // moment.
        this.Application.ApplyEffect(this.Application.LastEffect, this.Application.LastEffectConfiguration, this.Document.SelectedFrames.ToArray());
      }
      catch (Exception ex)
      {
        // The error report names the failing effect by its plugin display name.
        ExceptionManager.ProcessUserException(ex, "Failed to apply effect", "EffectApplyException", Cyotek.PluginSupportInfo.GetPluginSupportInfo(this.Application.LastEffect).DisplayName);
      }

      // Reached on success and after a handled failure alike, so the status message does not
      // remain.
      this.Application.SetStatusMessage(string.Empty);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.Application.LastEffectChanged -= this.ApplicationLastEffectChanged;
      }

      base.Dispose(disposing);
    }

    private void ApplicationLastEffectChanged(object sender, EventArgs e)
    {
      this.UpdateText();

      // Enabled is recomputed here because a change to or from no effect flips ShouldEnable.
      this.Enabled = this.ShouldEnable;
    }

    private void UpdateText()
    {
      IAnimatorApplication app;
      Cyotek.Drawing.Imaging.Effects.Effect effect;

      app = this.Application;
      effect = app.LastEffect;

      // With no last effect, null is passed, and string.Format renders that placeholder as empty
      // text.
      this.Text = string.Format(app.GetLocalizedString(this.Name), effect == null ? null : effect.DisplayName);
    }

    #endregion
  }
}
