/*
 * Docks a tool window that hosts an animation preview control and passes that control's play,
 * stop, reset and frame-changed events on as the window's own events, with the window as sender.
 * CreateHost builds the host and subscribes to the control, and OnClosing removes those same
 * subscriptions. The shared animation player toolbar is shown when the window is activated or
 * becomes visible, and hidden when it is not visible. The IAnimationPlayer members forward
 * straight to the hosted control, so they need the host to exist and to be an
 * AnimationPreviewWindowHost.
 */
using System;
using System.ComponentModel;
using Cyotek.ApplicationServices;

namespace Cyotek.GifAnimator.ApplicationServices
{
  [AutoRegister]
  [WindowType("c90738bc-36bc-4643-9c43-e717e1d44bc6")]
  [MetaData(MetaDataType.Title, "AnimationPreview.Title")]
  [MetaData(MetaDataType.Icon, "film-play.ico")]
  public class AnimationPreviewWindow : Window, IAnimationPlayer
  {
    #region Static Fields

    /// <summary>
    /// Keys into the Events handler list. Each is a distinct object made in the static constructor,
    /// so object identity alone keeps the four events apart.
    /// </summary>
    private static readonly object _currentFrameChangedKey;

    private static readonly object _playKey;

    private static readonly object _resetKey;

    private static readonly object _stopKey;

    #endregion Static Fields

    #region Constructors

    public AnimationPreviewWindow(IApplication application)
      : base(application)
    {
      // Uses the same namespace-plus-".AnimationPreview" name that the host and its child controls
      // are given.
      this.Name = AnimatorApplication.Namespace + ".AnimationPreview";
    }

    #endregion Constructors

    #region Events

    /// <summary>
    /// Handlers live in the Events list rather than in delegate fields, so an event costs storage
    /// only once something subscribes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler CurrentFrameChanged
    {
      add { this.Events.AddHandler(_currentFrameChangedKey, value); }

      remove { this.Events.RemoveHandler(_currentFrameChangedKey, value); }
    }

    [Category("Action")]
    public event EventHandler Play
    {
      add { this.Events.AddHandler(_playKey, value); }

      remove { this.Events.RemoveHandler(_playKey, value); }
    }

    [Category("Action")]
    public event EventHandler Reset
    {
      add { this.Events.AddHandler(_resetKey, value); }

      remove { this.Events.RemoveHandler(_resetKey, value); }
    }

    [Category("Action")]
    public event EventHandler Stop
    {
      add { this.Events.AddHandler(_stopKey, value); }

      remove { this.Events.RemoveHandler(_stopKey, value); }
    }

    #endregion Events

    #region Properties

    protected override WindowCreateParams CreateParams
    {
      get
      {
        // A new instance is built on every read. It asks for the top pane, right alignment and a
        // 0.4 proportion.
        return new WindowCreateParams
               {
                 Pane = DockAlignment.Top,
                 Alignment = DockAlignment.Right,
                 Proportion = 0.4
               };
      }
    }

    #endregion Properties

    #region Methods

    protected override IWindowHost CreateHost()
    {
      AnimationPreviewWindowHost host;

      host = new AnimationPreviewWindowHost();
      // These four subscriptions must match the removals in OnClosing, or the control would keep
      // references to a closed window.
      host.AnimationPreviewControl.Play += this.AnimationPreviewControl_Play;
      host.AnimationPreviewControl.Stop += this.AnimationPreviewControl_Stop;
      host.AnimationPreviewControl.Reset += this.AnimationPreviewControl_Reset;
      host.AnimationPreviewControl.CurrentFrameChanged += this.AnimationPreviewControl_CurrentFrameChanged;

      return host;
    }

    protected override void OnActivated(EventArgs e)
    {
      base.OnActivated(e);
      this.ShowToolStrip();
    }

    protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
    {
      // The pattern match skips unsubscribing when Host is null or is some other type, and
      // base.OnClosing still runs in that case.
      if (this.Host is AnimationPreviewWindowHost host)
      {
        host.AnimationPreviewControl.Play -= this.AnimationPreviewControl_Play;
        host.AnimationPreviewControl.Stop -= this.AnimationPreviewControl_Stop;
        host.AnimationPreviewControl.Reset -= this.AnimationPreviewControl_Reset;
        host.AnimationPreviewControl.CurrentFrameChanged -= this.AnimationPreviewControl_CurrentFrameChanged;
      }

      base.OnClosing(e);
    }

    protected virtual void OnCurrentFrameChanged(EventArgs e)
    {
      // The lookup yields null when nobody has subscribed, and then nothing is raised.
      EventHandler handler = (EventHandler) this.Events[_currentFrameChangedKey];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnPlay(EventArgs e)
    {
      EventHandler handler = (EventHandler) this.Events[_playKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnReset(EventArgs e)
    {
      EventHandler handler = (EventHandler) this.Events[_resetKey];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnStop(EventArgs e)
    {
      EventHandler handler = (EventHandler) this.Events[_stopKey];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
      base.OnVisibleChanged(e);

      // Visibility decides the toolbar, so hiding the window also hides the animation toolbar.
      if (this.IsVisible)
      {
        this.ShowToolStrip();
      }
      else
      {
        this.HideToolStrip();
      }
    }

    private void AnimationPreviewControl_CurrentFrameChanged(object sender, EventArgs e)
    {
      // The control's EventArgs are passed through unchanged, but the sender becomes this window.
      this.OnCurrentFrameChanged(e);
    }

    private void AnimationPreviewControl_Play(object sender, EventArgs e)
    {
      this.OnPlay(e);
    }

    private void AnimationPreviewControl_Reset(object sender, EventArgs e)
    {
      this.OnReset(e);
    }

    private void AnimationPreviewControl_Stop(object sender, EventArgs e)
    {
      this.OnStop(e);
    }

    private void HideToolStrip()
    {
      ICommandBar commandBar;

      // Uses TryGetValue, so hiding does nothing when no toolbar is registered under
      // MainWindow.AnimationToolBar.
      if (this.Application.CommandBars.TryGetValue(MainWindow.AnimationToolBar, out commandBar))
      {
        commandBar.Visible = false;
      }
    }

    private void ShowToolStrip()
    {
      ICommandBar commandBar;

      // Unlike HideToolStrip, this asks AnimatorToolbarManager for the toolbar and sets it visible
      // with no lookup check.
      commandBar = AnimatorToolbarManager.GetAnimationPlayerToolbar(this.Application);
      commandBar.Visible = true;
    }

    #endregion Methods

    #region IAnimationPlayer Interface

    bool IAnimationPlayer.MoveFirst()
    {
      // Every interface member casts Host directly. It throws if the host has not been created or
      // is a different type.
      return ((AnimationPreviewWindowHost) this.Host).AnimationPreviewControl.RewindAnimation();
    }

    bool IAnimationPlayer.MoveLast()
    {
      return ((AnimationPreviewWindowHost) this.Host).AnimationPreviewControl.FastForwardAnimation();
    }

    bool IAnimationPlayer.MoveNext()
    {
      return ((AnimationPreviewWindowHost) this.Host).AnimationPreviewControl.ShowNextFrame();
    }

    bool IAnimationPlayer.MovePrevious()
    {
      return ((AnimationPreviewWindowHost) this.Host).AnimationPreviewControl.ShowPreviousFrame();
    }

    bool IAnimationPlayer.PlayAnimation()
    {
      return ((AnimationPreviewWindowHost) this.Host).AnimationPreviewControl.PlayAnimation();
    }

    void IAnimationPlayer.ResetAnimation()
    {
      ((AnimationPreviewWindowHost) this.Host).AnimationPreviewControl.ResetAnimation();
    }

    bool IAnimationPlayer.StopAnimation()
    {
      return ((AnimationPreviewWindowHost) this.Host).AnimationPreviewControl.StopAnimation();
    }

    int IAnimationPlayer.CurrentFrame
    {
      get { return ((AnimationPreviewWindowHost) this.Host).AnimationPreviewControl.CurrentFrame; }
      // Whatever range checking applies to the frame index belongs to the control, since this
      // setter does none.
      set { ((AnimationPreviewWindowHost) this.Host).AnimationPreviewControl.CurrentFrame = value; }
    }

    bool IAnimationPlayer.IsPlaying
    {
      get { return ((AnimationPreviewWindowHost) this.Host).AnimationPreviewControl.IsPlaying; }
    }

    int IAnimationPlayer.MaxFrames
    {
      // Reads the frame count of the control's Animation, so an animation must be loaded, or the
      // property access fails.
      get { return ((AnimationPreviewWindowHost) this.Host).AnimationPreviewControl.Animation.Frames.Count; }
    }

    #endregion IAnimationPlayer Interface

    static AnimationPreviewWindow()
    {
      // Runs once per type before first use, so all window instances share the same four keys.
      _currentFrameChangedKey = new object();
      _playKey = new object();
      _stopKey = new object();
      _resetKey = new object();
    }
  }
}
