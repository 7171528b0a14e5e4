/*
 * Wraps an animation as an editable application document that tracks its frame selection and keeps
 * the title bar and status bar in step with it. The constructors run Initialize, which attaches
 * the animation through the Animation property so that its property changes mark the document
 * dirty and refresh the status bar; changes to the selected-frame collection refresh the status
 * bar too. Load replaces the animation from a loaded animation or a single bitmap. Saving may
 * first route the animation through an optimisation wizard. Frame-navigation actions are handed to
 * the window host, which is created as an AnimationDocumentHost.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Collections;
using Cyotek.Drawing;
using Cyotek.GifAnimator.Windows.Forms;

namespace Cyotek.GifAnimator.ApplicationServices
{
  [AutoRegister]
  public abstract class AnimationDocument : Document, IAnimationDocument
  {
    #region Constants

    /// <summary>
    /// Key into the inherited Events handler list; one static instance is shared by all documents
    /// so adding, removing and raising use the same slot.
    /// </summary>
    private static readonly object _selectedFrameChangedKey = new object();

    #endregion

    #region Instance Fields

    private Drawing.IAnimation _animation;

    private IAnimationFrame _selectedFrame;

    private SelectedFrameCollection _selectedFrames;

    #endregion

    #region Constructors

    protected AnimationDocument(IApplication application)
      : base(application)
    {
      this.Initialize(new Animation());
    }

    protected AnimationDocument(IApplication application, IAnimation animation)
      : base(application)
    {
      this.Initialize(animation);
    }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler SelectedFrameChanged
    {
      add
      {
        this.Events.AddHandler(_selectedFrameChangedKey, value);
      }
      remove
      {
        this.Events.RemoveHandler(_selectedFrameChangedKey, value);
      }
    }

    #endregion

    #region Properties

    [Category("Data")]
    public IAnimation Animation
    {
      get
      {
        return _animation;
      }
      set
      {
        // the document follows its animation: any change marks it dirty and updates the status
        if (_animation != null)
        {
          _animation.PropertyChanged -= this.OnAnimationPropertyChanged;
        }

        _animation = value;

        if (_animation != null)
        {
          _animation.PropertyChanged += this.OnAnimationPropertyChanged;
        }
      }
    }

    [Category("")]
    [DefaultValue("")]
    public virtual IAnimationFrame SelectedFrame
    {
      get
      {
        return _selectedFrame;
      }
      set
      {
        // Raises SelectedFrameChanged only when the reference actually changes, so reassigning the
        // same frame is silent.
        IAnimationFrame oldValue;
        IAnimationFrame newValue;
        
        oldValue = this.SelectedFrame;
        newValue = value;

        if (oldValue != newValue)
        {
          _selectedFrame = value;
          this.OnSelectedFrameChanged(EventArgs.Empty);
        }
      }
    }

    public SelectedFrameCollection SelectedFrames
    {
      get
      {
        return _selectedFrames;
      }
      set
      {
        _selectedFrames = value;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Hands out the document's animation when IAnimation is requested; the double cast through
    /// object is needed because T is an open generic type, and all other component types go to the
    /// base class.
    /// </summary>
    public override T GetComponent<T>()
    {
      if (typeof(T) == typeof(IAnimation))
      {
        return (T)(object)_animation;
      }
      else
      {
        return base.GetComponent<T>();
      }
    }

    public override bool Load(SerializationContext serializationContext, object context)
    {
      // Only an IAnimation or a Bitmap is accepted; any other context type throws
      // ArgumentException.
      if (context is not Drawing.IAnimation && context is not System.Drawing.Bitmap)
      {
        throw new ArgumentException("Invalid context type for document. You most likely have a conflicting assembly load, and both Cyotek.Drawing.dll and Cyotek.Drawing2.dll are being loaded.", nameof(context));
      }

      // An Animation instance is adopted as-is and given the file name; otherwise the context is
      // treated as an image and wrapped in a new one-frame animation.
      if (context is Animation animation)
      {
        this.Animation = animation;
        _animation.FileName = serializationContext.FileName;
      }
      else
      {
        IAnimationFrame frame;
        
        this.Animation = new Animation();
        
        frame = _animation.CreateFrame();
        
        frame.LoadImage((System.Drawing.Image)context);

        _animation.Frames.Add(frame);
      }

      // Earlier selections refer to frames of the replaced animation, so they are dropped.
      _selectedFrames.Clear();

      return true;
    }

    protected override bool BeforeSaveContext(SerializationContext serializationContext, SaveOption option)
    {
      bool result;
      
      // The base class decides first; the optimisation check only runs when it allows the save to
      // continue.
      result = base.BeforeSaveContext(serializationContext, option);

      if (result)
      {
        bool optimized;
        AnimationFileType type;
        IAnimationFileEncoder encoder;
        
        type = (AnimationFileType)serializationContext.Type;
        // Whether the animation counts as optimised is judged by the encoder for the chosen file
        // type, so the same animation can pass for one format and not another.
        encoder = type.GetEncoder(serializationContext);
        optimized = encoder.IsOptimized(_animation);

        if (!optimized)
        {
          using (OptimizeAnimationWizard dialog = new OptimizeAnimationWizard(_animation))
          {
            // Cancelling the wizard returns false and aborts the save; on OK the optimised result
            // is copied into the existing animation object, so the PropertyChanged subscription
            // stays in place.
            result = dialog.ShowDialog() == DialogResult.OK;

            if (result)
            {
              _animation.CopyFrom(dialog.OptimizedAnimation);
            }
          }
        }
      }

      return result;
    }

    protected override IWindowHost CreateHost()
    {
      return new AnimationDocumentHost();
    }

    protected override SaveOption GetSaveOption()
    {
      return SaveOption.AllCommands;
    }

    protected override string GetWindowCaption()
    {
      Drawing.IAnimation animation;

      animation = _animation;

      if (animation is not null)
      {
        Size size;

        size = _animation.Size;

        // Appends the pixel size, e.g. a 320 by 240 animation gives "caption [320x240]"; a null
        // animation or empty size leaves the base caption unchanged.
        if (!size.IsEmpty)
        {
          return base.GetWindowCaption() + " [" + size.Width + "x" + size.Height + ']';
        }
        else
        {
          return base.GetWindowCaption();
        }
      }
      else
      {
        return base.GetWindowCaption();
      }
    }

    protected override void OnActivated(EventArgs e)
    {
      base.OnActivated(e);

      this.OnActiveDocumentChanged(EventArgs.Empty);
    }

    protected override void OnDeactivate(EventArgs e)
    {
      base.OnDeactivate(e);

      // The duration status items are blanked only if this document is no longer the active one,
      // so a re-activated document keeps its text.
      if (this.Application.ActiveDocument != this)
      {
        this.Application.StatusItems["TotalFrameDuration"].Text = string.Empty;
        this.Application.StatusItems["StatusItemFrameDuration"].Text = string.Empty;
      }
    }

    protected virtual void OnSelectedFrameChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)base.Events[_selectedFrameChangedKey];

      if (handler is not null)
      {
        handler(this, e);
      }
    }

    protected override bool PerformAction(ApplicationAction action)
    {
      bool result;

      switch (action)
      {
        // Relies on the enum's declared order: every action value from PreviousFrame through
        // AnimationProperties, inclusive, is handled by the host rather than the base class.
        case >= ApplicationAction.PreviousFrame and <= ApplicationAction.AnimationProperties:
          result = ((IActionProcessor)this.Host).PerformAction(action);
          break;
        default:
          result = base.PerformAction(action);
          break;
      }

      return result;
    }

    protected override bool SupportsAction(ApplicationAction action)
    {
      // The host is asked first; the base class is consulted only when the host declines.
      return ((IActionProcessor)this.Host).SupportsAction(action) || base.SupportsAction(action);
    }

    /// <summary>
    /// Sets the window class, creates an empty selection whose changes refresh the status bar, and
    /// then attaches the given animation.
    /// </summary>
    private void Initialize(IAnimation initializeWith)
    {
      this.WindowClassNames = ["AnimationEditor"];
      _selectedFrames = [];
      _selectedFrames.CollectionChanged += this.OnSelectedFramesChanged;
      this.Animation = initializeWith;
    }

    private void OnAnimationPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // any changes to the animation should be relected in the title bar and status bar
      this.IsDirty = true;
      this.OnActiveDocumentChanged(EventArgs.Empty);

      // Only a change to Frames updates the caption; all other changes refresh just the status
      // text and the dirty flag.
      if (string.Equals(e.PropertyName, nameof(IAnimation.Frames)))
      {
        this.UpdateCaption();
      }
    }

    private void OnActiveDocumentChanged(EventArgs e)
    {
      // Expects _animation to be non-null, since frame count and size are read directly.
      this.Application.StatusItems["FileInformation"].Text = string.Format(TranslationProvider.TranslateFormat("{0} frames, {1}x{2}", _animation.Frames.Count, _animation.Size.Width, _animation.Size.Height));

      IVisualComponent statusFrameDuration;
      int totalDuration;
      string valueText;
      
      statusFrameDuration = this.Application.StatusItems["TotalFrameDuration"];
      // Durations are summed in milliseconds, e.g. three frames of 100 each give 300, which is
      // formatted as a TimeSpan plus a "ms"/"milliseconds" label chosen by the count.
      totalDuration = _animation.Frames.Sum(f => f.Duration);
      valueText = string.Format(TranslationProvider.TranslateFormat("total duration {0} ({1})", new TimeSpan(0, 0, 0, 0, totalDuration).ToUnitString(TimeSpanStringOptions.IncludeMilliseconds), StringExtensions.Pluralize("ms", "milliseconds", totalDuration)));
      
      // The selected frame's own duration is appended only when a frame is selected.
      if (SelectedFrame is not null)
      {
        int duration;
        
        duration = this.SelectedFrame.Duration;
        valueText += string.Format(TranslationProvider.TranslateFormat("; frame duration {0} ({1})", new TimeSpan(0, 0, 0, 0, duration).ToUnitString(TimeSpanStringOptions.IncludeMilliseconds), StringExtensions.Pluralize("ms", "milliseconds", duration)));
      }

      statusFrameDuration.Text = valueText;
    }

    private void OnSelectedFramesChanged(object sender, ObservableCollectionChangedEventArgs<IAnimationFrame> e)
    {
      this.OnActiveDocumentChanged(EventArgs.Empty);
    }

    #endregion
  }
}
