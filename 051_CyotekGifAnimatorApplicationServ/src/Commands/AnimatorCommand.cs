/*
 * Base for commands that act on the active animation document. SetState re-reads the application's
 * active document, caching it and its animation, calling OnProjectChanging before dropping the old
 * animation and OnProjectChanged after picking up the new one, so subclasses can move event
 * subscriptions between documents. Commands are enabled only while an animation document is
 * active.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.Drawing;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  [AutoRegister]
  public abstract class AnimatorCommand : WindowComponentCommand
  {
    #region  Fields
    private IAnimation _animation;

    private IAnimationDocument _document;

    #endregion

    #region  Constructors

    protected AnimatorCommand(IApplication application, string name)
      : base(application, name, WindowType.AnimationEditor, WindowComponentCommandFlags.Default)
    {
    }

    #endregion

    #region  Properties

    public IAnimation Animation
    {
      get { return _animation; }
      protected set { _animation = value; }
    }

    /// <summary>
    /// The cast assumes the host application implements IAnimatorApplication; otherwise it throws
    /// InvalidCastException.
    /// </summary>
    public IAnimatorApplication Application
    {
      get { return (IAnimatorApplication)base.Application; }
    }

    public IGifAnimatorSettings Settings
    {
      get { return (IGifAnimatorSettings)this.Application.Settings; }
    }

    public IAnimationDocument Document
    {
      get { return _document; }
      protected set { _document = value; }
    }

    protected override bool ShouldEnable
    {
      get
      {
        return base.ShouldEnable && _document != null;
      }
    }

    #endregion

    #region  Methods

    protected virtual void OnProjectChanged()
    {
    }

    protected virtual void OnProjectChanging()
    {
    }

    protected override void SetState()
    {
      IAnimation old = _animation;

      // OnProjectChanging fires only when an animation was cached, so subclasses unhook only from
      // a document they had hooked.
      if (old != null)
      {
        this.OnProjectChanging();

        this._animation = null;
      }

      this._document = this.Application.ActiveDocument as IAnimationDocument;
      if (this._document != null)
      {
        this._animation = this._document.Animation;

        this.OnProjectChanged();
      }
      else
      {
        this._animation = null;
      }

      // Base SetState runs last, so any enable check it makes sees the refreshed document.
      base.SetState();
    }

    #endregion
  }
}
