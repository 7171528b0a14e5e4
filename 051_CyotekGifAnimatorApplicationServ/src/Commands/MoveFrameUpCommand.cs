/*
 * Moves the selected frame one place earlier in the animation, or to the first position when
 * Control is held while the command executes. The command is disabled while the selected frame is
 * first.
 */
using System;
using System.Collections.Generic;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class MoveFrameUpCommand : MoveFrameCommand
  {
    #region Constructors

    public MoveFrameUpCommand(IApplication application)
      : base(application, "FrameMoveUpCommand")
    {
      this.Accelerator = 'u';
      this.SmallImageName = "resource://move-fillup.png";
      this.ShortcutKeys = Keys.Control | Keys.Shift | Keys.Up;
    }

    #endregion

    #region Properties

    protected override bool ShouldEnable
    {
      // A selected frame at index 0 disables the command.
      get { return base.ShouldEnable && this.Document.SelectedFrame.Index > 0; }
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      IAnimationFrame frame;
      IAnimation animation;
      int index;

      base.Execute(commandSource, arguments);

      animation = this.Animation;
      frame = this.Document.SelectedFrame;

      if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) != 0)
      {
        index = 0;
      }
      else
      {
        // For example, a frame at index 0 gives -1, which fails the range check below and leads to
        // the asterisk sound.
        index = this.Animation.Frames.IndexOf(frame) - 1;
      }

      if (index.Between(0, this.Animation.Frames.Count - 1))
      {
        // Removing before inserting puts the frame exactly at the target index in the final list.
        animation.Frames.Remove(frame);
        animation.Frames.Insert(index, frame);
      }
      else
      {
        System.Media.SystemSounds.Asterisk.Play();

        base.UpdateState();
      }
    }

    #endregion
  }
}
