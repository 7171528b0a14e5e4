namespace Cyotek.GifAnimator.Windows.Forms
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Windows.Forms;
  using Cyotek.Drawing;
  using Cyotek.Windows.Forms;

  /// <summary>
  /// Represents an <see cref="ImageBox"/> that is designed to display and <see cref="IAnimation"/>.
  /// </summary>
  public class AnimationPreviewControl : ThemedImageBox
  {
    #region Constants

    private const int _animationTimerInterval = 50;

    #endregion

    #region Fields

    private static readonly object _animationChangedEventKey = new object();

    private static readonly object _currentFrameChangedEventKey = new object();

    private static readonly object _disposalMethodChangedEventKey = new object();

    private static readonly object _frameErrorEventKey = new object();

    private static readonly object _playEventKey = new object();

    private static readonly object _resetEventKey = new object();

    private static readonly object _showProcessedFramesChangedEventKey = new object();

    private static readonly object _stopEventKey = new object();

    private IAnimation _animation;

    private int _currentFrame;

    private GifDisposalMethod _disposalMethod;

    private int _frameDelay;

    private int _frameDuration;

    private Timer _frameTimer;

    private ImageCache<IAnimationFrame> _imageCache;

    private bool _showProcessedFrames;

    #endregion

    #region Private Members

    private bool _isPlaying;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AnimationPreviewControl"/> class.
    /// </summary>
    public AnimationPreviewControl()
    {
      this._imageCache = new ImageCache<IAnimationFrame>();
      // Set through the property so the change event fires. No animation exists yet, so the cache
      // is left alone.
      this.ShowProcessedFrames = true;
      // The timer stays disabled until PlayAnimation starts it. Its interval is also the step
      // added to the elapsed frame time on each tick.
      this._frameTimer = new Timer {Interval = _animationTimerInterval, Enabled = false};
      this._frameTimer.Tick += this.HandleFrameTimerTick;
    }

    #endregion

    #region Events

    /// <summary>
    /// Occurs when <see cref="Animation"/> has changed.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler AnimationChanged
    {
      add { this.Events.AddHandler(_animationChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_animationChangedEventKey, value); }
    }

    /// <summary>
    /// Occurs when <see cref="CurrentFrame"/> has changed.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler CurrentFrameChanged
    {
      add { this.Events.AddHandler(_currentFrameChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_currentFrameChangedEventKey, value); }
    }

    /// <summary>
    /// Occurs when <see cref="DisposalMethod"/> has changed.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler DisposalMethodChanged
    {
      add { this.Events.AddHandler(_disposalMethodChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_disposalMethodChangedEventKey, value); }
    }

    /// <summary>
    /// Occurs when a frame error occurs.
    /// </summary>
    [Category("Behavior")]
    public event EventHandler<ExceptionEventArgs> FrameError
    {
      add { this.Events.AddHandler(_frameErrorEventKey, value); }
      remove { this.Events.RemoveHandler(_frameErrorEventKey, value); }
    }

    /// <summary>
    /// Occurs when <see cref="PlayAnimation"/> is called.
    /// </summary>
    [Category("Action")]
    public event EventHandler Play
    {
      add { this.Events.AddHandler(_playEventKey, value); }
      remove { this.Events.RemoveHandler(_playEventKey, value); }
    }

    /// <summary>
    /// Occurs when <see cref="ResetAnimation"/> is called.
    /// </summary>
    [Category("Action")]
    public event EventHandler Reset
    {
      add { this.Events.AddHandler(_resetEventKey, value); }
      remove { this.Events.RemoveHandler(_resetEventKey, value); }
    }

    /// <summary>
    /// Occurs when <see cref="ShowProcessedFrames"/> has changed.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler ShowProcessedFramesChanged
    {
      add { this.Events.AddHandler(_showProcessedFramesChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_showProcessedFramesChangedEventKey, value); }
    }

    /// <summary>
    /// Occurs when <see cref="StopAnimation"/> is called.
    /// </summary>
    [Category("Action")]
    public event EventHandler Stop
    {
      add { this.Events.AddHandler(_stopEventKey, value); }
      remove { this.Events.RemoveHandler(_stopEventKey, value); }
    }

    #endregion

    #region  Properties

    /// <summary>
    /// Gets or sets the active animation.
    /// </summary>
    /// <value>This <see cref="IAnimation"/>.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual IAnimation Animation
    {
      get { return this._animation; }
      set
      {
        IAnimation oldValue;

        oldValue = this.Animation;

        if (oldValue != value)
        {
          if (this._animation != null)
          {
            ((INotifyPropertyChanged)this._animation).PropertyChanged -= this.HandleAnimationPropertyChanged;
          }

          this._animation = value;

          if (value != null)
          {
            ((INotifyPropertyChanged)value).PropertyChanged += this.HandleAnimationPropertyChanged;
          }

          this.OnAnimationChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the current frame.
    /// </summary>
    /// <value>The current frame.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int CurrentFrame
    {
      get { return this._currentFrame; }
      set
      {
        if (this.CurrentFrame != value)
        {
          this._currentFrame = value;

          this.OnCurrentFrameChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the disposal method.
    /// </summary>
    /// <value>The disposal method.</value>
    [Category("Appearance")]
    [DefaultValue(GifDisposalMethod.Undefined)]
    public virtual GifDisposalMethod DisposalMethod
    {
      get { return this._disposalMethod; }
      set
      {
        if (this.DisposalMethod != value)
        {
          this._disposalMethod = value;

          this.OnDisposalMethodChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is currently playing.
    /// </summary>
    /// <value><c>true</c> if this instance is playing; otherwise, <c>false</c>.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsPlaying
    {
      get { return this._isPlaying; }
      protected set { this._isPlaying = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether only processed frames are displayed.
    /// </summary>
    /// <value><c>true</c> if only processed frames are displayed; otherwise, <c>false</c>.</value>
    [Category("Appearance")]
    [DefaultValue(true)]
    public virtual bool ShowProcessedFrames
    {
      get { return this._showProcessedFrames; }
      set
      {
        if (this.ShowProcessedFrames != value)
        {
          this._showProcessedFrames = value;

          this.OnShowProcessedFramesChanged(EventArgs.Empty);
        }
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Fast forwards the <see cref="Animation"/> to the final frame.
    /// </summary>
    /// <returns><c>true</c> if the animation is valid; otherwise, <c>false</c>.</returns>
    public bool FastForwardAnimation()
    {
      bool result;

      result = this.IsValid();

      if (result)
      {
        this.StopAnimation();
        // Stepping, rewinding and fast-forwarding all stop playback first, so a timer tick cannot
        // move the frame straight after the jump.
        this.ShowFrameCore(this.Animation.Frames.Count - 1);
      }

      return result;
    }

    /// <summary>
    /// Determines whether the current animation is valid to be played.
    /// </summary>
    /// <returns><c>true</c> if the animation is valid; otherwise, <c>false</c>.</returns>
    public bool IsValid()
    {
      return this.Animation != null && this.Animation.Frames.Count > 0;
    }

    /// <summary>
    /// Plays the active animation.
    /// </summary>
    /// <returns><c>true</c> if the animation is valid and was able to be played; otherwise, <c>false</c>.</returns>
    public bool PlayAnimation()
    {
      bool result;

      result = this.IsValid();

      if (result && !this.IsPlaying)
      {
        // The timer starts before the first frame is shown, and IsPlaying is set only after that.
        // If showing the frame throws, IsPlaying stays false while the timer keeps running.
        this._frameTimer.Start();
        this.ShowFrameCore(this.CurrentFrame);
        this.IsPlaying = true;

        this.OnPlay(EventArgs.Empty);
      }

      return result;
    }

    /// <summary>
    /// Resets this the active animation.
    /// </summary>
    public void ResetAnimation()
    {
      this.PerformReset();
    }

    /// <summary>
    /// Rewinds the active animation to the first frame.
    /// </summary>
    /// <returns><c>true</c> if the animation is valid; otherwise, <c>false</c>.</returns>
    public bool RewindAnimation()
    {
      bool result;

      result = this.IsValid();

      if (result)
      {
        this.StopAnimation();
        this.ShowFrameCore(0);
      }

      return result;
    }

    /// <summary>
    /// Jumps to and displays the current frame in the active animation.
    /// </summary>
    public void ShowCurrentFrame()
    {
      this.ShowFrameCore(this.CurrentFrame);
    }

    /// <summary>
    /// Jumps to and displays the next frame in the active animation.
    /// </summary>
    /// <returns><c>true</c> if the animation is valid and was able to be shown; otherwise, <c>false</c>.</returns>
    public bool ShowNextFrame()
    {
      bool result;

      result = this.IsValid();

      if (result)
      {
        this.StopAnimation();
        this.ShowFrameCore(this.CurrentFrame + 1);
      }

      return result;
    }

    /// <summary>
    /// Jumps to and displays the previous frame in the active animation.
    /// </summary>
    /// <returns><c>true</c> if the animation is valid and was able to be shown; otherwise, <c>false</c>.</returns>
    public bool ShowPreviousFrame()
    {
      bool result;

      result = this.IsValid();

      if (result)
      {
        this.StopAnimation();
        this.ShowFrameCore(this.CurrentFrame - 1);
      }

      return result;
    }

    /// <summary>
    /// Stops the active animation.
    /// </summary>
    /// <returns><c>true</c> if the animation is valid and was able to be stopped; otherwise, <c>false</c>.</returns>
    public bool StopAnimation()
    {
      bool result;

      result = this.IsValid();

      // Stopping is a no-op, and raises no Stop event, unless playback is running. The result
      // still reports whether the animation is valid.
      if (result && this.IsPlaying)
      {
        this._frameTimer.Stop();
        this.IsPlaying = false;

        this.OnStop(EventArgs.Empty);
      }

      return result;
    }

    #endregion

    /// <summary>
    /// Releases the unmanaged resources used by the control and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this._imageCache != null)
        {
          this._imageCache.Dispose();
          this._imageCache = null;
        }

        if (this._frameTimer != null)
        {
          this._frameTimer.Stop();
          this._frameTimer.Dispose();
          this._frameTimer = null;
        }

        // Setting Animation to null detaches the PropertyChanged handler. It also raises
        // AnimationChanged, whose reset shows no frame. This runs after the cache has been nulled;
        // with no animation, that reset never reaches the cache.
        this.Animation = null;
      }

      base.Dispose(disposing);
    }

    #region Protected Members

    /// <summary>
    /// Raises the <see cref="AnimationChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected virtual void OnAnimationChanged(EventArgs e)
    {
      // Any new animation, including null, resets to frame 0 before handlers run, so subscribers
      // always see the reset state.
      this.PerformReset();

      EventHandler handler = (EventHandler)this.Events[_animationChangedEventKey];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="CurrentFrameChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected virtual void OnCurrentFrameChanged(EventArgs e)
    {
      this.ShowFrameCore(this.CurrentFrame);

      EventHandler handler = (EventHandler)this.Events[_currentFrameChangedEventKey];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="DisposalMethodChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected virtual void OnDisposalMethodChanged(EventArgs e)
    {
      if (this.Animation != null)
      {
        this.Image = null;
        this._imageCache.Clear();
        this.ShowCurrentFrame();
      }

      EventHandler handler = (EventHandler)this.Events[_disposalMethodChangedEventKey];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="FrameError"/> event.
    /// </summary>
    /// <param name="e">An <see cref="ExceptionEventArgs"/> that contains the event data.</param>
    protected virtual void OnFrameError(ExceptionEventArgs e)
    {
      this.StopAnimation();

      EventHandler<ExceptionEventArgs> handler = (EventHandler<ExceptionEventArgs>)this.Events[_frameErrorEventKey];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="Play"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected virtual void OnPlay(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_playEventKey];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="Reset"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected virtual void OnReset(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_resetEventKey];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="ShowProcessedFramesChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected virtual void OnShowProcessedFramesChanged(EventArgs e)
    {
      if (this.Animation != null)
      {
        this.Image = null;
        this._imageCache.Clear();
        this.ShowCurrentFrame();
      }

      EventHandler handler = (EventHandler)this.Events[_showProcessedFramesChangedEventKey];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="Stop"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected virtual void OnStop(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_stopEventKey];
      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="Control.VisibleChanged" /> event.
    /// </summary>
    /// <param name="e">A <see cref="EventArgs" /> that contains the event data.</param>
    protected override void OnVisibleChanged(EventArgs e)
    {
      base.OnVisibleChanged(e);

      if (this.Animation != null)
      {
        if (this.Visible)
        {
          // Becoming visible resets to the first frame. Becoming hidden frees the cached images;
          // they are rebuilt on demand.
          this.PerformReset();
        }
        else
        {
          this.Image = null;
          this._imageCache.Clear();
        }
      }
    }

    protected virtual void PerformReset()
    {
      // If the index is already 0 the setter raises no event, so the frame is shown explicitly as
      // well. When the index did change, the setter has already drawn it, and this call does
      // nothing.
      this.CurrentFrame = 0;
      this.ShowFrameCore(this.CurrentFrame);
      this.OnReset(EventArgs.Empty);
    }

    #endregion

    #region  Event handlers

    /// <summary>
    /// Any property change on the animation makes every cached image stale, so the cache is cleared
    /// and playback position goes back to the start.
    /// </summary>
    private void HandleAnimationPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // the shown image belongs to the cache, so the box lets go of it before the cache disposes it
      this.Image = null;
      this._imageCache.Clear();
      this.PerformReset();
    }

    private void HandleFrameTimerTick(object sender, EventArgs e)
    {
      // The animation can be replaced or emptied while the timer is running, so playback stops
      // instead of indexing into a frame list that has no frames.
      if (this.Animation == null || this.Animation.Frames.Count == 0)
      {
        this.StopAnimation();
      }
      else
      {
        // Elapsed time grows in fixed steps of the timer interval, so frame timing is only as fine
        // as 50 ms. A frame with duration 0 or below advances on the very next tick.
        this._frameDelay += _animationTimerInterval;

        if (this._frameDelay >= this._frameDuration)
        {
          this.ShowFrameCore(this.CurrentFrame + 1);
        }
      }
    }

    /// <summary>
    /// Creates a cached image for the frame if required.
    /// </summary>
    /// <param name="frame">The frame.</param>
    /// <returns>This <see cref="Image"/>.</returns>
    private Image GetCachedImage(IAnimationFrame frame)
    {
      Image result;

      // Images are cached per frame object. The cache is cleared whenever the disposal method, the
      // processed-frames setting or the animation properties change, because those change what a
      // cached image would look like.
      if (!this._imageCache.TryGetValue(frame, out result))
      {
        try
        {
          if (frame.IsValid())
          {
            // Processed frames are drawn as bitmaps using the chosen disposal method. Raw frames
            // come back as plain images with no processing.
            result = this.ShowProcessedFrames ? frame.GetImage(AnimationFrameImageType.Post, AnimationFrameImageFlags.Transparent, this.DisposalMethod) : frame.GetImage(AnimationFrameImageType.Base);
          }
        }
        catch (Exception ex)
        {
          ExceptionEventArgs exceptionEventArgs;

          exceptionEventArgs = new ExceptionEventArgs(ex);

          this.OnFrameError(exceptionEventArgs);

          // The exception is rethrown unless a FrameError handler marks it as handled.
          // OnFrameError stops playback first, so a frame that keeps failing cannot raise the
          // error again on every tick.
          if (!exceptionEventArgs.ExceptionHandled)
          {
            throw;
          }
        }

        // Invalid frames, and errors that were handled, fall back to an error image the size of
        // the animation. That image is cached too, so the frame does not throw again until the
        // cache is cleared.
        if (result == null)
        {
          result = AnimationUtilities.CreateErrorImage(this.Animation.Size);
        }

        this._imageCache.Add(frame, result);
      }

      return result;
    }

    private void HandleRefreshImage(object sender, EventArgs e)
    {
      this.Invalidate();
    }

    private void ShowFrameCore(int frame)
    {
      IAnimation animation;

      animation = this.Animation;

      if (animation != null && animation.Frames.Count > 0)
      {
        int frameCount;

        frameCount = animation.Frames.Count;

        // Indexes wrap around in both directions, so stepping back from frame 0 lands on the last
        // frame and stepping past the end returns to 0. Only one wrap is applied, which holds for
        // the calls here because they pass at most one past either end.
        if (frame < 0)
        {
          frame = frameCount - 1;
        }
        else if (frame >= frameCount)
        {
          frame = 0;
        }

        // Redraw only when the wrapped index differs from the stored one or nothing is shown yet.
        // The null check lets the first frame draw after a reset, when the index is already 0 and
        // so leaves no change to detect.
        if (this._currentFrame != frame || this.Image == null)
        {
          IAnimationFrame owner;

          owner = animation.Frames[frame];

          this.Image = this.GetCachedImage(owner);

          // This goes through the CurrentFrame setter, whose change handler calls ShowFrameCore
          // again. By then the index already matches and Image is set, so the nested call draws
          // nothing and only the event fires. The Image assignment must come first, or the nested
          // call would draw the same frame a second time.
          this.CurrentFrame = frame;

          // Restart the elapsed time for the frame just shown. Duration is read from the frame, so
          // each frame keeps its own timing. For example, a 120 ms frame advances on the third 50
          // ms tick, when the total reaches 150.
          this._frameDelay = 0;

          this._frameDuration = owner.Duration;
        }
      }
      else
      {
        // With no animation or no frames, the display is cleared.
        this.Image = null;
      }
    }

    #endregion
  }
}
