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
  /// <summary>
  /// Represents a single frame of animation.
  /// </summary>
  public class AnimationFrame : PropertyNotificationObject, IAnimationFrame
  {
    #region Constants

    /// <summary>
    /// Represents a <see cref="TransparentColorIndex"/> code where there is no transparent color.
    /// </summary>
    public const int InvalidColorIndex = -1;

    #endregion

    #region Fields

    private Rectangle _bounds;

    private ColorDepth _colorDepth;

    private string _comment;

    private GifDisposalMethod _disposalMethod;

    private int _duration;

    private int _index;

    private byte[] _indexedPixelData;

    private bool _isTransparent;

    private IAnimation _owner;

    private ArgbColorPalette _palette;

    private ArgbColor[] _rawPixelData;

    private bool _suspendTransparentColorChange;

    private object _tag;

    private ArgbColor _transparentColor;

    private int _transparentColorIndex;

    private bool _useGlobalPalette;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AnimationFrame"/> class.
    /// </summary>
    public AnimationFrame()
    {
      // Both pixel arrays start empty rather than null, which lets IsValid read Length and
      // GetImage call IsEmpty without null checks.
      this._rawPixelData = EmptyArray<ArgbColor>.Empty;
      this._indexedPixelData = EmptyArray<byte>.Empty;
      // -1 means no palette entry is transparent. Together with an empty TransparentColor, this is
      // the starting state.
      this._transparentColorIndex = InvalidColorIndex;
      this._transparentColor = ArgbColor.Empty;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the bounds of the animation frame.
    /// </summary>
    /// <value>The rectangle that represents the bounds of the animation frame.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Rectangle Bounds
    {
      get { return this._bounds; }
      set { this.UpdateAssignment(ref this._bounds, value, nameof(this.Bounds)); }
    }

    /// <summary>
    /// Gets or sets the color depth.
    /// </summary>
    /// <value>The color depth.</value>
    [Category("Data")]
    [DefaultValue(ColorDepth.Depth32Bit)]
    public ColorDepth ColorDepth
    {
      get { return this._colorDepth; }
      set { this.UpdateAssignment(ref this._colorDepth, value, nameof(this.ColorDepth)); }
    }

    /// <summary>
    /// Gets or sets the comment for an animation frame.
    /// </summary>
    /// <value>The comment.</value>
    [Category("Data")]
    [DefaultValue(null)]
    public string Comment
    {
      get { return this._comment; }
      set { this.UpdateAssignment(ref this._comment, value, nameof(this.Comment)); }
    }

    /// <summary>
    /// Gets the disposal method for an animation frame.
    /// </summary>
    /// <value>The disposal method.</value>
    [Category("Data")]
    [DefaultValue(GifDisposalMethod.Undefined)]
    public GifDisposalMethod DisposalMethod
    {
      get { return this._disposalMethod; }
      set { this.UpdateAssignment(ref this._disposalMethod, value, nameof(this.DisposalMethod)); }
    }

    /// <summary>
    /// Gets or sets the duration of the animation frame, in milliseconds
    /// </summary>
    /// <value>The duration, in milliseconds.</value>
    [Category("Data")]
    [DefaultValue(0)]
    public int Duration
    {
      get { return this._duration; }
      set { this.UpdateAssignment(ref this._duration, value, nameof(this.Duration)); }
    }

    /// <summary>
    /// Gets or sets a value indicating the height of the animation frame.
    /// </summary>
    /// <value>The height of the animation frame.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int Height
    {
      get { return this._bounds.Height; }
      set { this.Bounds = new Rectangle(this._bounds.Left, this._bounds.Top, this._bounds.Width, value); }
    }

    /// <summary>
    /// Gets the indexed pixel data.
    /// </summary>
    /// <value>The indexed pixel data.</value>
    [Category("Data")]
    [DefaultValue(null)]
    public byte[] IndexedPixelData
    {
      get { return this._indexedPixelData; }
      set
      {
        byte[] pixelData;

        // Null is stored as an empty array, so the field is never null and its Length can be read
        // without a check.
        pixelData = value ?? EmptyArray<byte>.Empty;

        if (this.UpdateAssignment(ref this._indexedPixelData, pixelData, nameof(this.IndexedPixelData)))
        {
          // they must be in sync, otherwise stuff breaks
          if (!pixelData.IsEmpty())
          {
            // Non-empty indexed data always forces 8-bit depth. GetImage uses the indexed path
            // only when the depth is 8-bit or lower.
            this.ColorDepth = ColorDepth.Depth8Bit;
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets a boolean indicating whether the animation frame contains a transparent color.
    /// </summary>
    /// <value><see langword="true" /> if this instance contains a transparent color; otherwise, <see langword="false" />.</value>
    [Category("Data")]
    [DefaultValue(false)]
    public bool IsTransparent
    {
      get { return this._isTransparent; }
      set { this.UpdateAssignment(ref this._isTransparent, value, nameof(this.IsTransparent)); }
    }

    /// <summary>
    /// Gets or sets a value indicating the <see cref="Left"/> property of the animation frame.
    /// </summary>
    /// <value>The left position of the animation frame.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int Left
    {
      get { return this._bounds.Left; }
      set { this.Bounds = new Rectangle(value, this._bounds.Top, this._bounds.Width, this._bounds.Height); }
    }

    /// <summary>
    /// Gets or sets the location of the animation frame.
    /// </summary>
    /// <value>The location of the animation frame.</value>
    [Category("Layout")]
    [DefaultValue(typeof(Point), "0, 0")]
    public Point Location
    {
      get { return this._bounds.Location; }
      set { this.Bounds = new Rectangle(value, this._bounds.Size); }
    }

    /// <summary>
    /// Gets or sets the owner.
    /// </summary>
    /// <value>The owner.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IAnimation Owner
    {
      get { return this._owner; }
      set { this._owner = value; }
    }

    /// <summary>
    /// Gets or sets the palette.
    /// </summary>
    /// <value>The palette.</value>
    [Category("Data")]
    [DefaultValue(null)]
    public ArgbColorPalette Palette
    {
      get { return this._palette; }
      set { this.UpdateAssignment(ref this._palette, value, nameof(this.Palette)); }
    }

    /// <summary>
    /// Gets the raw pixel data.
    /// </summary>
    /// <value>The raw pixel data.</value>
    [Category("Data")]
    [DefaultValue(null)]
    public ArgbColor[] RawPixelData
    {
      get { return this._rawPixelData; }
      set
      {
        ArgbColor[] data;

        // Null becomes an empty array, the same as for IndexedPixelData. Assigning null or an
        // empty array therefore leaves the indexed data, palette and depth as they are.
        data = value ?? EmptyArray<ArgbColor>.Empty;

        if (this.UpdateAssignment(ref this._rawPixelData, data, nameof(this.RawPixelData)))
        {
          // they must be in sync, otherwise stuff breaks
          if (!data.IsEmpty())
          {
            // Full-colour data replaces any indexed form. Clearing the indexed data first leaves
            // ColorDepth untouched there, because the IndexedPixelData setter changes the depth
            // only for non-empty data; the depth is then set to 32-bit last.
            this.IndexedPixelData = null;
            this.Palette = null;
            this.ColorDepth = ColorDepth.Depth32Bit;
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="Size"/> property of the animation frame.
    /// </summary>
    /// <value>The size of the animation frame.</value>
    [Category("Layout")]
    [DefaultValue(typeof(Size), "0, 0")]
    public Size Size
    {
      get { return this._bounds.Size; }
      set { this.Bounds = new Rectangle(this._bounds.Location, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating the <see cref="Top"/> property of the animation frame.
    /// </summary>
    /// <value>The top position of the animation frame.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int Top
    {
      get { return this._bounds.Top; }
      set { this.Bounds = new Rectangle(this._bounds.Left, value, this._bounds.Width, this._bounds.Height); }
    }

    /// <summary>
    /// Gets or sets the transparent color.
    /// </summary>
    /// <value>The transparent color.</value>
    [Category("Data")]
    [DefaultValue(typeof(ArgbColor), "Empty")]
    public ArgbColor TransparentColor
    {
      get { return this._transparentColor; }
      set
      {
        if (this.UpdateAssignment(ref this._transparentColor, value, nameof(this.TransparentColor)))
        {
          if (!this._suspendTransparentColorChange)
          {
            ArgbColorPalette colorPalette;

            colorPalette = this.GetPalette();

            if (colorPalette != null)
            {
              // The index is always derived from the colour here. When the colour appears more
              // than once in the palette, the first matching entry wins.
              this.TransparentColorIndex = colorPalette.IndexOf(value);
            }
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets the index of the transparent color.
    /// </summary>
    /// <value>The index of the transparent color.</value>
    [Category("Data")]
    [DefaultValue(InvalidColorIndex)]
    public int TransparentColorIndex
    {
      get { return this._transparentColorIndex; }
      set
      {
        if (this.UpdateAssignment(ref this._transparentColorIndex, value, nameof(this.TransparentColorIndex)))
        {
          this.UpdateTransparentColor();
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to use the [global] palette
    /// </summary>
    /// <value><see langword="true"/> if using the global palette; otherwise, <see langword="false"/>.</value>
    [Category("Data")]
    [DefaultValue(false)]
    public bool UseGlobalPalette
    {
      get { return this._useGlobalPalette; }
      set { this.UpdateAssignment(ref this._useGlobalPalette, value, nameof(this.UseGlobalPalette)); }
    }

    /// <summary>
    /// Gets or sets a value indicating the width of the animation frame.
    /// </summary>
    /// <value>The width of the animation frame.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int Width
    {
      get { return this._bounds.Width; }
      set { this.Bounds = new Rectangle(this._bounds.Left, this._bounds.Top, value, this._bounds.Height); }
    }

    #endregion

    #region Explicit Interface Members

    #region Methods

    IAnimationFrame IAnimationFrame.Clone()
    {
      return this.Clone();
    }

    #endregion

    int IAnimationFrame.Index
    {
      get { return this._index; }
      set { this._index = value; }
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the tag object.
    /// </summary>
    /// <remarks>The tag property is not processed, serialized, or read by the animation framework; it is provided for developers to use.</remarks>
    [DefaultValue(null)]
    [TypeConverter(typeof(StringConverter))]
    public object Tag
    {
      get { return this._tag; }
      set { this._tag = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int Index
    {
      get { return this._index; }
      protected set { this._index = value; }
    }

    #endregion

    #region Public Methods

    /// <inheritdoc />
    public virtual AnimationFrame Clone()
    {
      AnimationFrame clone;

      // Creating the runtime type keeps derived classes intact when cloned, but it requires every
      // subclass to have a public parameterless constructor.
      clone = (AnimationFrame)Activator.CreateInstance(this.GetType());
      clone.CopyFrom(this);

      return clone;
    }

    /// <inheritdoc />
    public virtual void CopyFrom(IAnimationFrame frame)
    {
      using (IDeferredObservable handle = this.LockUpdates())
      {
        // Fields are written directly, bypassing the setters. This stops the setters from
        // resetting ColorDepth, clearing the palette or re-deriving the transparent index while
        // values are copied.
        this._bounds = frame.Bounds;
        this._colorDepth = frame.ColorDepth;
        this._duration = frame.Duration;
        this._disposalMethod = frame.DisposalMethod;
        this._comment = frame.Comment;
        // The pixel arrays and palette are duplicated so that edits to the clone do not affect the
        // source. Tag is shared by reference. Owner and index are not copied, so a clone belongs
        // to no animation until it is added to one.
        this._indexedPixelData = (byte[])frame.IndexedPixelData?.Clone();
        this._isTransparent = frame.IsTransparent;
        this._palette = frame.Palette?.Clone();
        this._rawPixelData = (ArgbColor[])frame.RawPixelData?.Clone();
        this._tag = frame.Tag;
        this._transparentColor = frame.TransparentColor;
        this._transparentColorIndex = frame.TransparentColorIndex;
        this._useGlobalPalette = frame.UseGlobalPalette;
      }
    }

    /// <summary>
    /// Retrieves the bitmap image of the animation frame.
    /// </summary>
    /// <returns>The bitmap that represents the animation frame.</returns>
    public Bitmap GetImage(bool enableTransparency)
    {
      Bitmap image;
      Size size;

      image = null;
      size = this.Size;

      if (size.IsValid())
      {
        if (this.ColorDepth <= ColorDepth.Depth8Bit && !this._indexedPixelData.IsEmpty())
        {
          // An index of -1 tells the converter to treat no entry as transparent. It is used when
          // transparency is not requested or the frame is not marked transparent, even if an index
          // is stored.
          image = IndexedBitmap.ToBitmap(this._indexedPixelData, this._useGlobalPalette ? this._owner.Palette : this._palette, size, !enableTransparency || !this._isTransparent ? -1 : this._transparentColorIndex);
        }
        else if (!this._rawPixelData.IsEmpty())
        {
          image = ImageExtensions.ToBitmap(this._rawPixelData, size);
        }
      }

      return image;
    }

    /// <summary>
    /// Gets a user presentable message for a given animation frame.
    /// </summary>
    /// <returns>A <see cref="string"/> that represents the current <see cref="AnimationFrame"/>.</returns>
    public override string ToString()
    {
      // Frames are numbered from 1 for display. For example, index 0 shows as "Frame 1".
      return !String.IsNullOrEmpty(this._comment) ? this._comment : $"Frame {this._index + 1}";
    }

    private void DrawPrevious(Graphics g, GifDisposalMethod undefinedOverride)
    {
      if (this._index > 0)
      {
        // The previous frame's Post image is itself composited from the frames before it.
        // Rendering frame n therefore walks back through every earlier frame, so cost grows with
        // the index.
        using (Bitmap image = this._owner.Frames[this._index - 1].GetImage(AnimationFrameImageType.Post, AnimationFrameImageFlags.None, undefinedOverride))
        {
          g.DrawImage(image, new Rectangle(Point.Empty, image.Size), new Rectangle(Point.Empty, image.Size), GraphicsUnit.Pixel);
        }
      }
    }

    private Bitmap GetBase(GifDisposalMethod undefinedOverride)
    {
      Size size;

      // The Post image is always canvas-sized, whatever the frame's own bounds.
      size = this._owner.Size;

      Bitmap bitmap;

      bitmap = new Bitmap(size.Width, size.Height);

      using (Graphics graphics = Graphics.FromImage(bitmap))
      {
        this.RenderImage(graphics, AnimationFrameImageType.Post, AnimationFrameImageFlags.None, undefinedOverride);
      }

      return bitmap;
    }

    private Bitmap GetPre()
    {
      Bitmap bitmap = null;
      Size size = this.Size;

      // A frame smaller than the canvas, or offset on it, is placed at its Location on a
      // canvas-sized bitmap. A full-size frame is returned unchanged, even when its Location is
      // not at the origin.
      if (size != this._owner.Size)
      {
        bitmap = new Bitmap(this._owner.Size.Width, this._owner.Size.Height);

        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
          using (Bitmap image = this.GetImage(true))
          {
            Rectangle bounds = new Rectangle(Point.Empty, size);

            graphics.DrawImage(image, new Rectangle(this.Location, size), bounds, GraphicsUnit.Pixel);
          }
        }
      }
      else
      {
        bitmap = this.GetImage(true);
      }

      return bitmap;
    }

    private void UpdateTransparentColor()
    {
      ArgbColorPalette palette;

      palette = this.GetPalette();

      this._suspendTransparentColorChange = true;
      // The flag stops the TransparentColor setter from looking the colour up again and
      // overwriting the index just set. If a palette holds the same colour twice, IndexOf would
      // return the first match and replace a chosen later index, and the setter would also call
      // back into TransparentColorIndex.
      this.TransparentColor = this._transparentColorIndex == InvalidColorIndex || palette == null ? ArgbColor.Empty : palette[this._transparentColorIndex];
      this._suspendTransparentColorChange = false;
    }

    /// <summary>
    /// Applies a specified palette to the animation frame.
    /// </summary>
    /// <param name="colorTable">The color table.</param>
    /// <param name="updateLocalPalette">Determines whether to update the local palette to the new palette.</param>
    public virtual void ApplyPalette(ArgbColorPalette colorTable, bool updateLocalPalette)
    {
      // The given palette is used as the quantizer's fixed colour set, so pixels are mapped to
      // their nearest entries in it.
      this.Quantize(new EuclideanQuantizer(colorTable), AnimationFrameImageFlags.None, updateLocalPalette);
    }

    /// <summary>
    /// Retrieves the transparent bitmap image of the animation frame.
    /// </summary>
    /// <returns>The bitmap that represents the animation frame.</returns>
    public Bitmap GetImage()
    {
      return this.GetImage(AnimationFrameImageType.Base, AnimationFrameImageFlags.None);
    }

    /// <summary>
    /// Retrieves the transparent bitmap image of the animation frame.
    /// </summary>
    /// <param name="type">The frame rendering type.</param>
    /// <returns>The bitmap that represents the animation frame.</returns>
    public Bitmap GetImage(AnimationFrameImageType type)
    {
      return this.GetImage(type, AnimationFrameImageFlags.None);
    }

    /// <summary>
    /// Retrieves the transparent bitmap image of the animation frame.
    /// </summary>
    /// <param name="flags">Additional animation rendering flags.</param>
    /// <returns>The bitmap that represents the animation frame.</returns>
    public Bitmap GetImage(AnimationFrameImageFlags flags)
    {
      return this.GetImage(AnimationFrameImageType.Base, flags);
    }

    /// <summary>
    /// Retrieves the frame image of the animation frame.
    /// </summary>
    /// <param name="type">The frame rendering type.</param>
    /// <param name="flags">Additional animation rendering flags.</param>
    /// <returns>The bitmap that represents the animation frame.</returns>
    public Bitmap GetImage(AnimationFrameImageType type, AnimationFrameImageFlags flags)
    {
      return this.GetImage(type, flags, GifDisposalMethod.Undefined);
    }

    public virtual Bitmap GetImage(AnimationFrameImageType type, AnimationFrameImageFlags flags, GifDisposalMethod undefinedOverride)
    {
      Bitmap image;

      // Base is the frame alone, Pre is the frame placed on a canvas-sized bitmap, and Post is the
      // frame composited over earlier frames according to disposal rules.
      switch (type)
      {
        case AnimationFrameImageType.Base:
          // Base images apply transparency only when the Transparent flag is set.
          image = this.GetImage((flags & AnimationFrameImageFlags.Transparent) != 0);
          break;

        case AnimationFrameImageType.Pre:
          image = this.GetPre();
          break;

        case AnimationFrameImageType.Post:
          image = this.GetBase(undefinedOverride);
          break;

        default:
          throw new ArgumentOutOfRangeException(nameof(type), type, null);
      }

      return image;
    }

    /// <summary>
    /// Gets the pixel data for the frame.
    /// </summary>
    /// <returns>An array of <see cref="ArgbColor">ArgbColor</see> values which represent individual pixel colors.</returns>
    public ArgbColor[] GetImageData()
    {
      ArgbColor[] pixels;

      pixels = null;

      // Full-colour data wins over indexed data. A copy is returned so callers cannot change the
      // frame's pixels. The result is null when neither form yields pixels.
      if (!this._rawPixelData.IsEmpty())
      {
        int length;

        length = this._rawPixelData.Length;
        pixels = new ArgbColor[length];

        Array.Copy(this._rawPixelData, pixels, length);
      }
      else
      {
        ArgbColorPalette palette;

        palette = this.GetPalette();

        if (!this._indexedPixelData.IsEmpty() && palette != null)
        {
          int i;

          pixels = new ArgbColor[this._indexedPixelData.Length];

          i = 0;
          while (i < this._indexedPixelData.Length)
          {
            byte index;
            ArgbColor color;

            index = this._indexedPixelData[i];
            // Each index is looked up directly in the palette, so every value in the indexed data
            // must be below the palette's count.
            color = palette[index];

            pixels[i] = color;

            i++;
          }
        }
      }

      return pixels;
    }

    /// <summary>
    /// Retrieves the color palette used by an animation frame.
    /// </summary>
    /// <returns>The color palette. If the <see cref="UseGlobalPalette" /> property is set, returns the <see cref="IAnimation.Palette" /> of the owner, otherwise if the frame has a local palette, returns palette, otherwise returns <b>null</b>.</returns>
    public ArgbColorPalette GetPalette()
    {
      // The owner is null-checked here, so a frame not yet added to an animation that uses the
      // global palette gets null rather than an exception.
      return this._useGlobalPalette ? this._owner?.Palette : this._palette;
    }

    /// <summary>
    /// Returns the transparent color used by the animation frame.
    /// </summary>
    /// <returns>The transparent color.</returns>
    public ArgbColor GetTransparentColor()
    {
      ArgbColor color;

      // A stored colour takes priority. The palette is consulted only when no colour is stored but
      // an index is.
      if (this._transparentColor.IsEmpty)
      {
        if (this._transparentColorIndex == InvalidColorIndex)
        {
          color = ArgbColor.Empty;
        }
        else
        {
          ArgbColorPalette palette;

          palette = this.GetPalette();

          // An index beyond the palette yields Empty instead of throwing.
          color = palette == null || palette.Count <= this._transparentColorIndex ? ArgbColor.Empty : palette[this._transparentColorIndex];
        }
      }
      else
      {
        color = this._transparentColor;
      }

      return color;
    }

    /// <summary>
    /// Returns the index of the transparent color used by the animation frame.
    /// </summary>
    /// <returns>The transparent color index.</returns>
    public int GetTransparentColorIndex()
    {
      int colorIndex;

      // The index is derived from the colour only when no index is stored. An explicit index
      // always wins, even if it disagrees with the colour.
      if (this._transparentColorIndex == InvalidColorIndex && !this._transparentColor.IsEmpty)
      {
        ArgbColorPalette palette;

        palette = this.GetPalette();
        colorIndex = palette != null ? palette.IndexOf(this._transparentColor) : InvalidColorIndex;
      }
      else
      {
        colorIndex = this._transparentColorIndex;
      }

      return colorIndex;
    }

    /// <summary>
    /// Determines whether an animation frame has either valid raw or indexed image data.
    /// </summary>
    /// <returns><see langword="true"/> if frame has valid image data; otherwise, <see langword="false"/>.</returns>
    public virtual bool IsValid()
    {
      Size size;
      int pixels;

      size = this.Size;
      pixels = size.GetArea();

      if (size.IsValid())
      {
        // Either form of pixel data must match the area exactly. For example, a 10 by 4 frame
        // needs exactly 40 entries in one of the two arrays.
        if (this._indexedPixelData.Length == pixels)
        {
          return true;
        }

        if (this._rawPixelData.Length == pixels)
        {
          return true;
        }
      }

      return false;
    }

    public void LoadImage(Image image)
    {
      if (image == null)
      {
        throw new ArgumentNullException(nameof(image));
      }

      using (IDeferredObservable handle = this.LockUpdates())
      {
        // Only 8 bits-per-pixel images keep their palette and indices. Every other format is
        // loaded as full-colour pixels.
        if (ImageExtensions.Is8Bpp(image))
        {
          IndexedBitmap indexed;

          indexed = new IndexedBitmap((Bitmap)image);

          this.Palette = new ArgbColorPalette(indexed.Palette); // copy them to preserver ordering
          this.IndexedPixelData = indexed.PixelData;
          this.RawPixelData = null;
        }
        else
        {
          this.IndexedPixelData = null;
          this.Palette = null;

          using (Bitmap bitmap = image.Copy())
          {
            // The pixels are read from a copy, which leaves the caller's image untouched; the copy
            // is disposed once they are read.
            this.RawPixelData = bitmap.GetPixels();
          }
        }

        // The frame is reset to the origin at the image's size, so its bounds agree with the pixel
        // data just loaded.
        this.Location = Point.Empty;
        this.Size = image.Size;
        this.UseGlobalPalette = false;
        // The palette has just been replaced, so the transparent colour is re-read from the
        // existing index against the new palette.
        this.UpdateTransparentColor();
      }
    }

    public void Quantize(IColorQuantizer quantizer)
    {
      this.Quantize(quantizer, AnimationFrameImageFlags.None);
    }

    public void Quantize(IColorQuantizer quantizer, AnimationFrameImageFlags flags)
    {
      this.Quantize(quantizer, flags, true);
    }

    public void Quantize(IColorQuantizer quantizer, AnimationFrameImageFlags flags, bool updateLocalPalette)
    {
      // 256 is the most colours an 8-bit index can address (0 to 255).
      this.Quantize(quantizer, flags, 256, updateLocalPalette);
    }

    public virtual void Quantize(IColorQuantizer quantizer, AnimationFrameImageFlags flags, int maxColors, bool updateLocalPalette)
    {
      // The source image is built with the given flags, so passing Transparent lets transparent
      // pixels survive into the quantized result.
      using (Bitmap original = this.GetImage(flags))
      using (Bitmap quantized = quantizer.Quantize(original, ColorDepth.Depth8Bit, maxColors).ToBitmap())
      {
        IndexedBitmap indexed;
        byte[] data;
        ArgbColorPalette palette;
        int index;

        indexed = new IndexedBitmap(quantized);
        data = indexed.PixelData;
        palette = indexed.Palette;

        // detect the best transparent color
        index = -1;

        // find an unused index
        for (int i = 0; i < palette.Count; i++)
        {
          ArgbColor entry;

          entry = palette[i];

          // A fully transparent entry that no pixel refers to can act as the transparent slot
          // without changing how any visible pixel looks.
          if (entry.A == 0 && !data.Contains((byte)i))
          {
            index = i;
            break;
          }
        }

        // This is used only when no free transparent entry exists. It keeps the frame's existing
        // transparent colour if the new palette still holds it; otherwise IndexOf decides the
        // index.
        if (index == -1 && !this.TransparentColor.IsEmpty)
        {
          index = palette.IndexOf(this.TransparentColor);
        }
        else if (index != -1)
        {
          // The slot's colour is replaced with a colour not otherwise used by the data. A second
          // pixel colour can then never share the transparent entry's value and become transparent
          // by accident.
          palette[index] = new ArgbColor(palette.GetUnusedColor(data, false));
        }

        // The five assignments are batched so observers never see new pixel data paired with the
        // old palette or transparency settings.
        using (this.LockUpdates())
        {
          // When the local palette is not kept, the indexed data refers to the owner's palette
          // instead. For that to render correctly, the quantizer must have produced indices for
          // that same palette, as ApplyPalette does.
          this.Palette = updateLocalPalette ? palette : null;
          this.IndexedPixelData = data;
          this.IsTransparent = index != -1;
          // This is set after Palette and UseGlobalPalette have their new values so that
          // UpdateTransparentColor reads the colour from the palette now in effect.
          this.TransparentColorIndex = index;
          this.UseGlobalPalette = !updateLocalPalette;
        }
      }
    }

    /// <summary>
    /// Reduces the number of colors of the animation frame.
    /// </summary>
    /// <param name="method">The method to use when reducing the colors.</param><exception cref="T:System.ArgumentOutOfRangeException">Invalid reduction method.</exception>
    public virtual void Reduce(ReductionMethod method)
    {
      EuclideanQuantizer quantizer;

      switch (method)
      {
        case ReductionMethod.NearestColor:
          quantizer = new EuclideanQuantizer();
          break;
        case ReductionMethod.OrderedDither:
          quantizer = new EuclideanQuantizer(new Bayer8());
          break;
        case ReductionMethod.ErrorDiffusion:
          quantizer = new EuclideanQuantizer(new FloydSteinbergDithering());
          break;
        default:
          throw new ArgumentOutOfRangeException(nameof(method), method, null);
      }

      this.Quantize(quantizer);
    }

    /// <summary>
    /// Renders the specified frame using the specified graphical device and flags.
    /// </summary>
    /// <param name="g">The <see cref="Graphics" /> instance to use to paint the animation frame.</param>
    /// <param name="type">The frame rendering type.</param>
    /// <param name="flags">The frame rendering flags.</param>
    /// <param name="undefinedOverride">A value that determines how to handle disposal methods when the underlying value is undefined.</param>
    public virtual void RenderImage(Graphics g, AnimationFrameImageType type, AnimationFrameImageFlags flags, GifDisposalMethod undefinedOverride)
    {
      Point location;
      Size size;
      GifDisposalMethod newDisposalMethod;
      bool differs;

      switch (type)
      {
        case AnimationFrameImageType.Post:
          location = this.Location;
          size = this.Size;

          // A frame that is opaque and covers the whole canvas from the origin replaces everything
          // beneath it, so disposal of earlier content matters only when this is true.
          differs = this.IsTransparent || !location.IsEmpty || size != this._owner.Size;
          newDisposalMethod = this._disposalMethod;

          if (newDisposalMethod == GifDisposalMethod.Undefined)
          {
            if (undefinedOverride != GifDisposalMethod.Undefined)
            {
              newDisposalMethod = undefinedOverride;
            }
            else if (differs && this._owner.Frames.Any(f => f.Index < this._index && !f.IsTransparent && f.Size == this._owner.Size && f.Location.IsEmpty))
            {
              // no transparency, and first detected change is back to full frame size, low risk of drawing issues so
              newDisposalMethod = GifDisposalMethod.RestorePrevious;
            }
          }

          if (differs)
          {
            switch (newDisposalMethod)
            {
              case GifDisposalMethod.RestorePrevious:
                if (this._index > 0)
                {
                  // The previous frame renders itself with the same type, flags and override. That
                  // recursion draws the whole history up to that point onto the same Graphics.
                  this._owner.Frames[this._index - 1].RenderImage(g, type, flags, undefinedOverride);
                }

                break;
              case GifDisposalMethod.RestoreBackground:
                // Without a global palette the canvas is cleared to fully transparent. Otherwise
                // it is cleared to the owner's background entry.
                g.Clear(this._owner.Palette?[this._owner.BackgroundColorIndex].ToColor() ?? Color.Transparent);
                break;
              case GifDisposalMethod.Leave:
                // copy content of previous frame
                this.DrawPrevious(g, undefinedOverride);
                break;
              case GifDisposalMethod.Undefined:
                // do nothing? but why?
                break;
              default:
                throw new ArgumentOutOfRangeException();
            }
          }

          // The frame is always drawn last, on top of whatever the disposal step left, at its own
          // location. A null image, from an invalid size or no pixel data, leaves only the
          // disposal result.
          using (Bitmap image = this.GetImage(true))
          {
            if (image != null)
            {
              Rectangle sourceRectangle;

              sourceRectangle = new Rectangle(Point.Empty, size);

              g.DrawImage(image, new Rectangle(location, size), sourceRectangle, GraphicsUnit.Pixel);
            }
          }

          break;
        default:
          throw new ArgumentException("HBKSHGf");
      }
    }

    #endregion
  }
}
