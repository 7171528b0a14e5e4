/*
 * Base for commands that need a selected frame: enabled only when an animation document is active
 * and has a selected frame, and re-evaluated whenever that document's selected frame changes.
 */
using System;
using Cyotek.ApplicationServices;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public abstract class AnimatorFrameCommand : AnimatorCommand
  {
    #region  Constructors

    protected AnimatorFrameCommand(IApplication application, string name)
      : base(application, name)
    {
    }

    #endregion

    #region  Properties

    protected override bool ShouldEnable
    {
      get
      {
        return base.ShouldEnable && this.Document.SelectedFrame != null;
      }
    }
    #endregion

    #region  Methods

    protected override void OnProjectChanged()
    {
      base.OnProjectChanged();

      this.Document.SelectedFrameChanged += this.Document_SelectedFrameChanged;
    }

    protected override void OnProjectChanging()
    {
      // Unhooks from the outgoing document before the base clears it, pairing with the
      // subscription made in OnProjectChanged.
      this.Document.SelectedFrameChanged -= this.Document_SelectedFrameChanged;

      base.OnProjectChanging();
    }

    private void Document_SelectedFrameChanged(object sender, EventArgs e)
    {
      this.Enabled = this.ShouldEnable;
    }

    #endregion
  }
}
