/*
 * Moves the selected frame one place later in the animation, or straight to the last position when
 * Control is held at the moment the command executes. The command is disabled while the selected
 * frame is already last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class MoveFrameDownCommand : MoveFrameCommand
  {
    #region Constructors

    public MoveFrameDownCommand(IApplication application)
      : base(application, "FrameMoveDownCommand")
    {
      this.Accelerator = 'w';
      this.SmallImageName = "resource://move-filldown.png";
      this.ShortcutKeys = Keys.Control | Keys.Shift | Keys.Down;
    }

    #endregion

    #region Properties

    protected override bool ShouldEnable
    {
      // For example, with 5 frames a selected index of 4 fails 4 < 4, so the command is disabled.
      get { return base.ShouldEnable && this.Document.SelectedFrame.Index < this.Animation.Frames.Count - 1; }
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      IAnimation animation;
      IAnimationFrame frame;
      int index;

      base.Execute(commandSource, arguments);

      animation = this.Animation;
      frame = this.Document.SelectedFrame;

      // This reads the live keyboard state, so holding Control while the command runs sends the
      // frame to the end instead of moving it one step.
      if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) != 0)
      {
        index = animation.Frames.Count - 1;
      }
      else
      {
        index = animation.Frames.IndexOf(frame) + 1;
      }

      // Moving the last frame by one step gives Count as the target, which fails this range check.
      if (index.Between(0, this.Animation.Frames.Count - 1))
      {
        // The frame is removed first, then inserted at the target index in the shortened list. For
        // example, with 5 frames, a frame at index 1 moves to index 2, after the frame that was
        // previously at index 2.
        animation.Frames.Remove(frame);
        animation.Frames.Insert(index, frame);
      }
      else
      {
        // An out-of-range target only plays the system asterisk sound and refreshes the enabled
        // state.
        System.Media.SystemSounds.Asterisk.Play();

        base.UpdateState();
      }
    }

    #endregion
  }
}
