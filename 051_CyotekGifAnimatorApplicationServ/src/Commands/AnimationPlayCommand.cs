/*
 * Play button command that is enabled only while a player is bound and not already playing. OnBind
 * hooks the player's Play and Stop events so the enabled state is recomputed each time playback
 * starts or ends, and Dispose unhooks them.
 */
using System;
using System.Media;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ExceptionHandler;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class AnimationPlayCommand : AnimationPlayerCommand
  {
    #region  Constructors

    public AnimationPlayCommand(IApplication application)
      : base(application, AnimationPlayerButton.Start)
    {
      this.SmallImageName = "Images/Play16.png";
    }

    #endregion

    #region  Properties

    protected override bool ShouldBeEnabled
    {
      get
      {
        // The base check runs first, so Player is known to be non-null before IsPlaying is read.
        return base.ShouldBeEnabled && !this.Player.IsPlaying;
      }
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

      // OnBind runs each time a different player is attached, so Enabled follows that player's
      // playback.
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
