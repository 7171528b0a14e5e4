/*
 * Base for frame-reordering commands that keeps their enabled state in step with the open
 * document. When the project changes, it subscribes to the new document's frame property changes
 * and selection changes. Before the switch, it unsubscribes from the outgoing document. Each
 * relevant event triggers UpdateState.
 */
using System;
using System.Dynamic;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public abstract class MoveFrameCommand : AnimatorFrameCommand
  {
    #region Constructors

    protected MoveFrameCommand(IApplication application, string name)
      : base(application, name)
    { }

    #endregion

    #region Methods

    protected override void OnProjectChanged()
    {
      IAnimationDocument document;

      base.OnProjectChanged();

      document = this.Document;

      // Document can be null when no project is open; in that case only the state refresh below
      // runs.
      if (document != null)
      {
        document.Animation.Frames.ItemPropertyChanged += this.FramesItemPropertyChanged;
        document.SelectedFrameChanged += this.DocumentSelectedFrameChanged;
      }

      this.UpdateState();
    }

    protected override void OnProjectChanging()
    {
      IAnimationDocument document;

      document = this.Document;

      // This runs while Document still refers to the outgoing document, so the handlers are
      // detached from that document and not from the incoming one.
      if (document != null)
      {
        document.Animation.Frames.ItemPropertyChanged -= this.FramesItemPropertyChanged;
        document.SelectedFrameChanged -= this.DocumentSelectedFrameChanged;
      }

      base.OnProjectChanging();
    }

    private void DocumentSelectedFrameChanged(object sender, EventArgs e)
    {
      this.UpdateState();
    }

    private void FramesItemPropertyChanged(object sender, PropertyChangedEventArgs<IAnimationFrame> e)
    {
      // A null or empty property name is handled like an Index change, so a broad change
      // notification also refreshes the state.
      if (e.PropertyName == "Index" || string.IsNullOrEmpty(e.PropertyName))
      {
        this.UpdateState();
      }
    }

    #endregion
  }
}
