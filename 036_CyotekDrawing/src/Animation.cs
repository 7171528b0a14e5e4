using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Cyotek.Collections;
using Cyotek.Drawing.Imaging;
using Cyotek.Drawing.Imaging.ColorReduction;

namespace Cyotek.Drawing
{
  public class Animation : PropertyNotificationObject, IAnimation
  {
    #region Constants

    public static readonly Size MaximumSize = new Size(Int16.MaxValue, Int16.MaxValue);

    #endregion

    #region Fields

    private int _backgroundColorIndex;

    private string _comment;

    private string _fileName;

    private AnimationFrameCollection _frames;

    private int _loopCount;

    private ArgbColorPalette _palette;

    private AnimationRepeatMode _repeatMode;

    private Size _size;

    private object _tag;

    #endregion

    #region Constructors

    public Animation()
    {
      // Going through the property, not the field, wires up the collection events and owner.
      this.Frames = new AnimationFrameCollection(this);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the index of the background color.
    /// </summary>
    [Category("")]
    [DefaultValue("")]
    public int BackgroundColorIndex
    {
      get { return _backgroundColorIndex; }
      set { this.UpdateAssignment(ref _backgroundColorIndex, value); }
    }

    [Category("")]
    [DefaultValue(null)]
    public string Comment
    {
      get { return _comment; }
      set { this.UpdateAssignment(ref _comment, value); }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string FileName
    {
      get { return _fileName; }
      set { _fileName = value; }
    }

    [Category("Data")]
    [DefaultValue(null)]
    public AnimationFrameCollection Frames
    {
      get { return _frames; }
      set { this.UpdateAssignment(ref _frames, value, "Frames", OldFramesChanged); }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int Height
    {
      get { return _size.Height; }
      set { this.Size = new Size(_size.Width, value); }
    }

    [Category("")]
    [DefaultValue(0)]
    public int LoopCount
    {
      get { return _loopCount; }
      set { this.UpdateAssignment(ref _loopCount, value); }
    }

    [Category("Data")]
    [DefaultValue(null)]
    public ArgbColorPalette Palette
    {
      get { return _palette; }
      set { this.UpdateAssignment(ref _palette, value); }
    }

    [Category("Looping")]
    [DefaultValue(AnimationRepeatMode.None)]
    public AnimationRepeatMode RepeatMode
    {
      get { return _repeatMode; }
      set
      {
        // Switching to counter mode with a loop count of 0 sets the count to 1, so a counted
        // repeat always has at least one loop.
        if (this.UpdateAssignment(ref _repeatMode, value) && value == AnimationRepeatMode.Counter)
        {
          if (_loopCount == 0)
          {
            this.LoopCount = 1;
          }
        }
      }
    }

    [Category("Data")]
    [DefaultValue(typeof(Size), "0, 0")]
    public Size Size
    {
      get { return _size; }
      set { this.UpdateAssignment(ref _size, value); }
    }

    [DefaultValue(null)]
    [TypeConverter(typeof(StringConverter))]
    public object Tag
    {
      get { return _tag; }
      set { _tag = value; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public int Width
    {
      get { return _size.Width; }
      set { this.Size = new Size(value, _size.Height); }
    }

    #endregion

    #region Methods

    private void _frames_ItemPropertyChanged(object sender, PropertyChangedEventArgs<IAnimationFrame> e)
    {
      // A frame whose size changes may need a larger canvas, so the canvas is checked before the
      // change is reported.
      if (e.PropertyName == "Size")
      {
        this.UpdateMaximumSize(e.Item);
      }

      this.OnPropertyChanged("Frames");
    }

    private void _frames_OnCollectionChanged(object sender, ObservableCollectionChangedEventArgs<IAnimationFrame> e)
    {
      switch (e.ChangeType)
      {
        // Removed items are not handled, so removing a frame never shrinks the canvas.
        case ChangeType.Replace:
        case ChangeType.Insert:
          this.UpdateMaximumSize(e.Item);
          break;
      }
      this.OnPropertyChanged("Frames");
    }

    /// <summary>
    /// Applies the specified palette to this animation.
    /// </summary>
    /// <param name="palette">The palette to apply.</param>
    public void ApplyPalette(ArgbColorPalette palette)
    {
      this.ApplyPalette(palette, _frames);
    }

    public void ApplyPalette(ArgbColorPalette palette, System.Collections.Generic.IEnumerable<IAnimationFrame> frames)
    {
      using (this.LockUpdates())
      {
        // first pass - give any frames which currently use the global palette, and which are
        // not in the list of frames that will be processed later, a local clone of our current palette
        foreach (IAnimationFrame frame in _frames.Where(p => p.UseGlobalPalette && !frames.Contains(p)))
        {
          frame.Palette = this.Palette.Clone();
          frame.UseGlobalPalette = false;
        }

        // second pass - we can now update our palette without destroying any previous local
        // palettes, and apply this to each of the target frames
        this.Palette = palette;

        foreach (IAnimationFrame frame in frames)
        {
          frame.ApplyPalette(palette, false);
        }
      }
    }

    public virtual IAnimation Clone()
    {
      IAnimation result;

      // Creates an instance of the runtime type, so subclasses clone as themselves; this needs a
      // public parameterless constructor.
      result = (IAnimation)Activator.CreateInstance(this.GetType());
      result.CopyFrom(this);

      return result;
    }

    /// <summary>
    /// Creates a new empty frame.
    /// </summary>
    /// <returns>A frame.</returns>
    public virtual IAnimationFrame CreateFrame()
    {
      IAnimationFrame result;

      result = new AnimationFrame();

      return result;
    }

    /// <summary>
    /// Creates a new frame using the specified image.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <returns>A frame.</returns>
    /// <exception cref="System.ArgumentNullException">Thrown if <paramref name="image"/> is <see langword="null"/>.</exception>
    public virtual IAnimationFrame CreateFrame(Image image)
    {
      IAnimationFrame result;

      if (image == null)
      {
        throw new ArgumentNullException(nameof(image));
      }

      result = this.CreateFrame();
      result.LoadImage(image);

      return result;
    }

    /// <summary>
    /// Creates a new palette using all pixels in <see cref="Frames"/> as input data.
    /// </summary>
    /// <returns>A new <see cref="ArgbColorPalette"/>.</returns>
    public ArgbColorPalette CreatePalette()
    {
      return this.CreatePalette(this.Frames);
    }

    /// <summary>
    /// Creates a new palette using all pixels in <see cref="Frames"/> as input data.
    /// </summary>
    /// <returns>A new <see cref="ArgbColorPalette"/>.</returns>
    public ArgbColorPalette CreatePalette(int maxColors)
    {
      return this.CreatePalette(maxColors, this.Frames);
    }

    /// <summary>
    /// Creates a new palette using the specified frame collection as input data.
    /// </summary>
    /// <param name="sourceFrames">The frames to build the palette from.</param>
    /// <returns>A new <see cref="ArgbColorPalette"/>.</returns>
    public ArgbColorPalette CreatePalette(System.Collections.Generic.IEnumerable<IAnimationFrame> sourceFrames)
    {
      // Defaults to at most 256 colours.
      return this.CreatePalette(256, sourceFrames);
    }

    /// <summary>
    /// Creates a new palette using the specified frame collection as input data.
    /// </summary>
    /// <param name="maxColors">The maximum number of colors the palette is permitted</param>
    /// <param name="sourceFrames">The frames to build the palette from.</param>
    /// <returns>A new <see cref="ArgbColorPalette"/>.</returns>
    public virtual ArgbColorPalette CreatePalette(int maxColors, System.Collections.Generic.IEnumerable<IAnimationFrame> sourceFrames)
    {
      System.Collections.Generic.HashSet<ArgbColor> colors;
      ArgbColorPalette result;

      colors = new System.Collections.Generic.HashSet<ArgbColor>();

      foreach (IAnimationFrame frame in sourceFrames)
      {
        ArgbColorPalette frameColors;

        // A frame's own palette is preferred; only frames without one are scanned pixel by pixel
        // for their colours.
        frameColors = frame.Palette ?? frame.RawPixelData.GetColorTable(true, true);

        foreach (ArgbColor color in frameColors)
        {
          colors.Add(color);
        }
      }

      // When the distinct colours already fit, they are used as they are, with no quantizing.
      if (colors.Count <= maxColors)
      {
        result = new ArgbColorPalette(colors);
      }
      else
      {
        int total;

        // convert the palette data into a data array
        total = (int)Math.Ceiling(Math.Sqrt(colors.Count));

        {
          ArgbColor[] data;
          int x;
          int y;

          data = new ArgbColor[total * total];
          x = 0;
          y = 0;

          // Fills row by row, wrapping x back to 0 at the end of each row of width total.
          foreach (ArgbColor color in colors)
          {
            data[y * total + x] = color;

            x++;

            if (x == total)
            {
              x = 0;
              y++;
            }
          }

          // Quantizing reduces the distinct colours to at most maxColors; it runs only when the
          // collected set exceeds that limit.
          result = new ArgbColorPalette(new EuclideanQuantizer().Quantize(data, new Size(total, total), ColorDepth.Depth8Bit, maxColors).Palette);
        }
      }

      return result;
    }

    /// <summary>
    /// Gets the minimum size required to contain all frames in this animation.
    /// </summary>
    /// <returns>A <see cref="Size" /> structure representing the frame dimensions</returns>
    public Size GetMinimumSize()
    {
      Size result;
      int minWidth;
      int minHeight;

      minWidth = 0;
      minHeight = 0;

      // An empty animation gives a minimum size of 0x0.
      for (int i = 0; i < _frames.Count; i++)
      {
        Size frameSize;

        frameSize = _frames[i].Size;

        minWidth = Math.Max(minWidth, frameSize.Width);
        minHeight = Math.Max(minHeight, frameSize.Height);
      }

      result = new Size(minWidth, minHeight);

      return result;
    }

    /// <summary>
    /// Resizes this animation to the specified dimensions.
    /// </summary>
    /// <param name="size">The new dimensions.</param>
    /// <param name="interpolationMode">The interpolation mode to use when resizing each frame.</param>
    public virtual void Resize(Size size, InterpolationMode interpolationMode)
    {
      // Both checks run before anything changes, so a rejected size leaves the animation
      // untouched.
      if (size.IsGreaterThan(MaximumSize))
      {
        throw new ArgumentException(Resources.AnimationResizeExceedsMaximumSize, nameof(size));
      }

      if (size.IsLessThanOrEqualTo(Size.Empty))
      {
        throw new ArgumentException(Resources.AnimationResizeInvalid, nameof(size));
      }

      using (this.LockUpdates())
      {
        double wratio;
        double hratio;
        int index;

        // Ratios are taken from the canvas size before it is replaced below; for example going
        // from 100x50 to 200x200 gives wratio 2 and hratio 4.
        wratio = size.Width / (double)_size.Width;
        hratio = size.Height / (double)_size.Height;
        index = 0;

        // Setting Size here while updates are locked means frame changes raised during the loop
        // are handled against the new canvas.
        this.Size = size;

        while (index < _frames.Count)
        {
          IAnimationFrame frame;
          Point framePosition;
          Size frameSize;
          int frameX;
          int frameY;
          int frameWidth;
          int frameHeight;

          frame = _frames[index];

          framePosition = frame.Location;
          frameSize = frame.Size;

          // Position and size are both scaled and rounded, so a frame keeps its place relative to
          // the canvas; rounding can shift a frame by a pixel.
          frameX = Convert.ToInt32(framePosition.X * wratio);
          frameY = Convert.ToInt32(framePosition.Y * hratio);
          frameWidth = Convert.ToInt32(frameSize.Width * wratio);
          frameHeight = Convert.ToInt32(frameSize.Height * hratio);

          // The frame image is taken with transparency so resampling keeps transparent areas.
          using (Image image = frame.GetImage(AnimationFrameImageFlags.Transparent))
          {
            using (Image resized = image.Resize(new Size(frameWidth, frameHeight), interpolationMode))
            {
              frame.LoadImage(resized);
              frame.Location = new Point(frameX, frameY);
            }
          }

          index++;
        }
      }
    }

    /// <summary>
    /// Resizes the animation's canvas.
    /// </summary>
    /// <param name="size">The size of the animation's canvas.</param>
    /// <param name="anchorEdge">The anchor edge of the animation's canvas.</param>
    public virtual void ResizeCanvas(Size size, AnchorEdge anchorEdge)
    {
      // Asking for the current size does nothing, and the minimum-size and anchor checks are
      // skipped in that case.
      if (size != this.Size)
      {
        // The canvas may not shrink below the largest frame, as given by GetMinimumSize.
        if (size.IsLessThan(this.GetMinimumSize()))
        {
          throw new ArgumentException(Resources.AnimationResizeBelowMinimumSize, nameof(size));
        }

        if (anchorEdge < AnchorEdge.TopLeft || anchorEdge > AnchorEdge.BottomRight)
        {
          throw new ArgumentOutOfRangeException(nameof(anchorEdge));
        }

        using (this.LockUpdates())
        {
          this.Size = size;

          if (_frames.Count != 0)
          {
            int maxWidth;
            int maxHeight;
            int minX;
            int minY;

            maxWidth = 0;
            maxHeight = 0;
            // Start at int.MaxValue so the first frame always sets the minimum.
            minX = int.MaxValue;
            minY = int.MaxValue;

            // grab some info about all the frames
            for (int index = 0; index < _frames.Count; index++)
            {
              Rectangle bounds;

              bounds = _frames[index].Bounds;

              maxWidth = Math.Max(maxWidth, bounds.Width);
              minX = Math.Min(minX, bounds.X);

              maxHeight = Math.Max(maxHeight, bounds.Height);
              minY = Math.Min(minY, bounds.Y);
            }

            // and then process them
            for (int index = 0; index < _frames.Count; index++)
            {
              IAnimationFrame frame;
              Point location;
              int frameX, frameY;
              int offsetX, offsetY;
              int x, y;

              frame = _frames[index];
              location = frame.Location;
              // Every frame gets the same anchor offset, so frames keep their positions relative
              // to each other; only the block as a whole moves.
              offsetX = Geometry.GetAnchorOffsetX(size.Width, maxWidth, anchorEdge);
              offsetY = Geometry.GetAnchorOffsetY(size.Height, maxHeight, anchorEdge);
              // Positions are first made relative to the top-left-most frame, then moved to the
              // anchored offset.
              frameX = location.X - minX;
              frameY = location.Y - minY;
              x = offsetX + frameX;
              y = offsetY + frameY;

              frame.Location = new Point(x, y);
            }
          }
        }
      }
    }

    /// <summary>
    /// Saves this animation to the specified file.
    /// </summary>
    /// <param name="fileName">The file to save to</param>
    /// <param name="encoder">The target </param>
    /// <exception cref="System.ArgumentNullException">
    /// Thrown if <paramref name="fileName"/> is <see langword="null"/>.
    /// or
    /// Thrown if <paramref name="encoder"/> is <see langword="null"/>.
    /// </exception>
    public void Save(string fileName, AnimationEncoder encoder)
    {
      // An empty file name is rejected in the same way as null.
      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(nameof(fileName));
      }

      if (encoder == null)
      {
        throw new ArgumentNullException(nameof(encoder));
      }

      // File.Create overwrites an existing file, and the stream is closed even if the encoder
      // throws.
      using (System.IO.Stream stream = System.IO.File.Create(fileName))
      {
        this.Save(stream, encoder);
      }
    }

    /// <summary>
    /// Saves this animation to the specified file.
    /// </summary>
    /// <param name="stream">The stream to write data to.</param>
    /// <param name="encoder">The type of encoder to use to write the stream.</param>
    /// <exception cref="System.ArgumentNullException">
    /// Thrown if <paramref name="stream" /> is <see langword="null" />.
    /// or
    /// Thrown if <paramref name="encoder" /> is <see langword="null" />.
    /// </exception>
    public void Save(System.IO.Stream stream, AnimationEncoder encoder)
    {
      if (stream == null)
      {
        throw new ArgumentNullException(nameof(stream));
      }

      if (encoder == null)
      {
        throw new ArgumentNullException(nameof(encoder));
      }

      encoder.Save(stream, this);
    }

    /// <summary>
    /// Only grows the canvas, never shrinks it; a frame larger in either dimension widens only that
    /// dimension.
    /// </summary>
    private void UpdateMaximumSize(IAnimationFrame frame)
    {
      int maxWidth, maxHeight;

      maxWidth = Math.Max(_size.Width, frame.Size.Width);
      maxHeight = Math.Max(_size.Height, frame.Size.Height);

      if (maxWidth > _size.Width || maxHeight > _size.Height)
      {
        this.Size = new Size(maxWidth, maxHeight);
      }
    }

    /// <summary>
    /// Handlers move from the old collection to the new one so events from a replaced collection no
    /// longer reach this animation; the new collection is also given this animation as its owner.
    /// </summary>
    private void OldFramesChanged(AnimationFrameCollection oldValue, AnimationFrameCollection newValue)
    {
      if (oldValue != null)
      {
        oldValue.CollectionChanged -= this._frames_OnCollectionChanged;
        oldValue.ItemPropertyChanged -= this._frames_ItemPropertyChanged;
      }

      if (newValue != null)
      {
        newValue.CollectionChanged += this._frames_OnCollectionChanged;
        newValue.ItemPropertyChanged += this._frames_ItemPropertyChanged;
        newValue.Owner = this;
      }
    }

    #endregion

    #region IAnimation Interface

    IAnimationFrameCollection IAnimation.Frames
    {
      get { return this.Frames; }
      // Assigning through the interface wraps the given frames in a new collection, which then
      // receives the event wiring from the Frames setter.
      set { this.Frames = new AnimationFrameCollection(value); }
    }

    public virtual void CopyFrom(IAnimation animation)
    {
      // Fields are written directly rather than through properties, so no per-field change
      // notifications are raised while copying.
      using (this.LockUpdates())
      {
        int index;
        IAnimationFrameCollection frames;

        _repeatMode = animation.RepeatMode;
        _backgroundColorIndex = animation.BackgroundColorIndex;
        _loopCount = animation.LoopCount;
        // The palette is cloned so edits to this animation's palette do not reach the source
        // animation.
        _palette = animation.Palette == null ? null : animation.Palette.Clone();

        this._fileName = animation.FileName;
        this._size = animation.Size;
        this._comment = animation.Comment;

        // Existing frames are cleared, and each source frame is added as a clone, so the two
        // animations share no frame objects.
        _frames.Clear();
        frames = animation.Frames;
        index = 0;

        while (index < frames.Count)
        {
          _frames.Add(frames[index].Clone());

          index++;
        }
      }
    }

    #endregion
  }
}
