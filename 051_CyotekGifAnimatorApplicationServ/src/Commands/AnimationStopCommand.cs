/*
 * Stop button command, the counterpart of the play command: enabled only while the bound player is
 * playing, refreshed from the player's Play and Stop events, which are unsubscribed on dispose.
 */
using System;
using Cyotek.ApplicationServices;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class AnimationStopCommand : AnimationPlayerCommand
  {
    #region  Constructors

    public AnimationStopCommand(IApplication application)
      : base(application, AnimationPlayerButton.Stop)
    {
      this.SmallImageName = "Images/Stop16.png";
    }

    #endregion

    #region  Properties

    protected override bool ShouldBeEnabled
    {
      // Short-circuiting on the base check keeps IsPlaying from being read on a null player.
      get { return base.ShouldBeEnabled && this.Player.IsPlaying; }
    }

    #endregion

    #region  Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this.Player != null)
        {
          this.Player.Play -= this.PlayerEnabler;
          this.Player.Stop -= this.PlayerEnabler;
        }
      }

      base.Dispose(disposing);
    }

    protected override void OnBind()
    {
      base.OnBind();

      // Handlers are added on each bind, so Enabled tracks whichever player was attached most
      // recently.
      this.Player.Play += this.PlayerEnabler;
      this.Player.Stop += this.PlayerEnabler;
    }

    private void PlayerEnabler(object sender, EventArgs e)
    {
      this.Enabled = this.ShouldBeEnabled;
    }
    #endregion
  }
}
