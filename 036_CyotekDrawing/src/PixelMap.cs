using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Represents a collection of colors, exposed as an enumerable list
  /// </summary>
  /// <remarks>This no longer has a legitimate usage and will be removed in a future version. Use <see cref="BitmapData"/> instead.</remarks>
  [Obsolete("Use BitmapData")]
  [SuppressMessage("Code Quality", "IDE0079:Remove unnecessary suppression", Justification = "Obsolete suppression")]
  [SuppressMessage("ReSharper", "CoVariantArrayConversion", Justification = "Disallowed by conversion methods")]
  [SuppressMessage("ReSharper", "UseStringInterpolation", Justification = "Not available on old .NET versions.")]
  public sealed class PixelMap : IEnumerable<ArgbColor>, ICloneable
  {
    #region Constants

    private const string _imageParamName = "image";

    private const string _imageSizeExceptionMessage = "Image size does not match the specified size.";

    private const string _sizeExceptionMessage = "Width and Height should be greater than 0";

    private const string _sizeParamName = "size";

    #endregion Constants

    #region Fields

    private readonly ArgbColor[] _image;

    private Size _size;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PixelMap" /> class.
    /// </summary>
    /// <param name="size">The size of the image.</param>
    /// <param name="image">The image to which this class will refer.</param>
    /// <exception cref="System.ArgumentException">Image size does not match the specified size.</exception>
    public PixelMap(Size size, ArgbColor[] image)
      : this(size)
    {
      // The array must hold exactly Width * Height entries; the colours are copied, so later
      // changes to the caller's array do not reach this map.
      if (image.Length == this.Width * this.Height)
      {
        image.CopyTo(this._image, 0);
      }
      else
      {
        throw new ArgumentException(_imageSizeExceptionMessage, _imageParamName);
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PixelMap" /> class.
    /// </summary>
    /// <param name="size">The size.</param>
    public PixelMap(Size size)
    {
      // Zero or negative sizes are rejected, so Count is always at least 1 and the array below is
      // never empty.
      if (size.Width <= 0 || size.Height <= 0)
      {
        throw new ArgumentException(_sizeExceptionMessage, _sizeParamName);
      }

      this.Size = size;
      // Pixels are stored row by row: the colour at (x, y) lives at y * Width + x.
      this._image = new ArgbColor[size.Width * size.Height];
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PixelMap" /> class.
    /// </summary>
    /// <param name="image">The image.</param>
    public PixelMap(Bitmap image)
      : this(image.Size, image.GetPixels())
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PixelMap" /> class.
    /// </summary>
    /// <param name="image">The image.</param>
    public PixelMap(Image image)
      : this(image.Size, image.Copy().GetPixels())
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the number of elements contained in the image
    /// </summary>
    /// <value>The number of elements contained in the <see cref="PixelMap"/>.</value>
    public int Count
    {
      get { return this._image.Length; }
    }

    /// <summary>
    /// Gets the height.
    /// </summary>
    /// <value>The height.</value>
    public int Height
    {
      get { return this.Size.Height; }
    }

    /// <summary>
    /// Gets or sets the <see cref="ArgbColor"/> at the specified index.
    /// </summary>
    /// <value>The <see cref="ArgbColor"/>.</value>
    /// <param name="index">The index.</param>
    public ArgbColor this[int index]
    {
      get
      {
        // Every read and write through either indexer is bounds checked against the flat array
        // here.
        if (!index.Between(0, this.Count - 1))
        {
          throw new ArgumentOutOfRangeException("index", index, string.Format("Index must be between 0 and {0}", this.Count - 1));
        }

        return this._image[index];
      }
      set
      {
        if (!index.Between(0, this.Count - 1))
        {
          throw new ArgumentOutOfRangeException("index", index, string.Format("Index must be between 0 and {0}", this.Count - 1));
        }

        this._image[index] = value;
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="ArgbColor"/> at the specified x-coordinate.
    /// </summary>
    /// <value>The <see cref="ArgbColor"/>.</value>
    public ArgbColor this[int x, int y]
    {
      // Only the flat index is checked, so an x outside 0..Width-1 wraps onto a neighbouring row
      // instead of throwing, as long as the flat index stays in range.
      get { return this[y * this.Width + x]; }
      set { this[y * this.Width + x] = value; }
    }

    /// <summary>
    /// Gets the size of the image
    /// </summary>
    /// <value>The size.</value>
    public Size Size
    {
      get { return this._size; }
      private set { this._size = value; }
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    /// <value>The width.</value>
    public int Width
    {
      get { return this.Size.Width; }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Applies this instance to an existing <see cref="Bitmap"/> of the same <see cref="Size"/>
    /// </summary>
    /// <param name="image">The image.</param>
    /// <exception cref="ArgumentNullException">Thrown when the <see cref="Bitmap"/> is <c>null</c>.</exception>
    /// <exception cref="ArgumentException">Image size does not match the expected <see cref="Size"/></exception>
    public void Apply(Bitmap image)
    {
      if (image == null)
      {
        throw new ArgumentNullException("image");
      }

      if (image.Size != this.Size)
      {
        throw new ArgumentException("Sizes do not match", "image");
      }

      image.SetPixels(this._image);
    }

    /// <summary>
    /// Applies the specified filter.
    /// </summary>
    public void ApplyFilter(Filter filter)
    {
      // Results go to a separate buffer so each weighted sum reads only original pixels, not ones
      // already changed in this pass.
      var buffer = new ArgbColor[this.Count];

      // GetUpperBound is the last index, one less than the length; a 3 by 3 kernel gives 2, so the
      // offset is -1 and the kernel is centred on the pixel.
      var filterOffsetX = -(filter.Kernel.GetUpperBound(1) / 2);
      var filterOffsetY = -(filter.Kernel.GetUpperBound(0) / 2);

      var xStart = -filterOffsetX;
      // With a 3 by 3 kernel on a 10 pixel wide map, x runs from 1 to 8, so the kernel never reads
      // past an edge.
      var xEnd = this.Width - filter.Kernel.GetUpperBound(1);
      var filterStartY = -filterOffsetY;
      var filterEndY = this.Height - filter.Kernel.GetUpperBound(0);
      // Dimension 0 drives matrixX and dimension 1 drives matrixY; the lookup below pairs matrixY
      // with x and matrixX with y, so the kernel's first index follows rows.
      var filterWidth = filter.Kernel.GetUpperBound(0);
      var filterHeight = filter.Kernel.GetUpperBound(1);

      for (var sourceX = xStart; sourceX <= xEnd; sourceX++)
      {
        for (var sourceY = filterStartY; sourceY <= filterEndY; sourceY++)
        {
          var cancel = false;
          var sumR = 0f;
          var sumG = 0f;
          var sumB = 0f;

          for (var matrixX = 0; matrixX <= filterWidth; matrixX++)
          {
            for (var matrixY = 0; matrixY <= filterHeight; matrixY++)
            {
              // Reading through the indexer means any read outside the map throws rather than
              // returning a value.
              var point = this[sourceX + matrixY + filterOffsetX, sourceY + matrixX + filterOffsetY];

              // in this case, we're making an assumption that alpha is either 0 or 100%
              if (point.A == 0)
              {
                // One fully transparent neighbour skips the whole output pixel.
                cancel = true;
                break;
              }

              sumR += point.R * filter.Kernel[matrixX, matrixY];
              sumG += point.G * filter.Kernel[matrixX, matrixY];
              sumB += point.B * filter.Kernel[matrixX, matrixY];
            }

            if (cancel)
            {
              break;
            }
          }

          if (!cancel)
          {
            // Weight divides the sum and Offset shifts it; each channel is then clamped to 0..255
            // before the byte cast so it cannot wrap.
            sumR = filter.Offset + sumR / filter.Weight;

            if (sumR < 0)
            {
              sumR = 0;
            }

            if (sumR > 255)
            {
              sumR = 255;
            }

            sumG = filter.Offset + sumG / filter.Weight;

            if (sumG < 0)
            {
              sumG = 0;
            }

            if (sumG > 255)
            {
              sumG = 255;
            }

            sumB = filter.Offset + sumB / filter.Weight;

            if (sumB < 0)
            {
              sumB = 0;
            }

            if (sumB > 255)
            {
              sumB = 255;
            }

            // Alpha is taken unchanged from the source pixel; only red, green and blue are
            // filtered.
            var point = this[sourceX, sourceY];
            buffer[sourceY * this.Width + sourceX] = new ArgbColor(point.A, (byte)sumR, (byte)sumG, (byte)sumB);
          }
        }
      }

      // Pixels that were skipped, along the borders or beside a transparent pixel, stay at default
      // in the buffer, so this copy overwrites them with that default rather than keeping the
      // original colour.
      buffer.CopyTo(this._image, 0);
    }

    /// <summary>
    /// Clears the current image, filling it with the specified color.
    /// </summary>
    /// <param name="color">The color to fill with.</param>
    public void Clear(Color color)
    {
      this.Clear(new ArgbColor(color));
    }

    /// <summary>
    /// Clears the current image, filling it with the specified color.
    /// </summary>
    /// <param name="color">The color to fill with.</param>
    public void Clear(ArgbColor color)
    {
      for (var i = 0; i < this.Count; i++)
      {
        this[i] = color;
      }
    }

    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns></returns>
    public PixelMap Clone()
    {
      // The constructor copies the array, so the clone shares no pixel storage with this instance.
      return new PixelMap(this.Size, this._image);
    }

    /// <summary>
    /// Flips the image horizontally.
    /// </summary>
    /// <returns></returns>
    public PixelMap FlipHorizontal()
    {
      // A buffer is needed because swapping in place would overwrite pixels before they are read.
      var buffer = new ArgbColor[this.Count];

      for (var sourceY = 0; sourceY < this.Height; sourceY++)
      {
        for (var sourceX = 0; sourceX < this.Width; sourceX++)
        {
          var index = sourceY * this.Width + sourceX;
          // Reads the mirrored column in the same row: on a width of 5, column 0 takes column 4.
          var position = sourceY * this.Width + (this.Width - 1 - sourceX);
          buffer[index] = this._image[position];
        }
      }

      // Modifies this instance and returns it, so calls can be chained; it is not a copy.
      buffer.CopyTo(this._image, 0);

      return this;
    }

    /// <summary>
    /// Flips the image vertically.
    /// </summary>
    /// <returns></returns>
    public PixelMap FlipVertical()
    {
      var buffer = new ArgbColor[this.Count];

      for (var sourceY = 0; sourceY < this.Height; sourceY++)
      {
        for (var sourceX = 0; sourceX < this.Width; sourceX++)
        {
          var index = sourceY * this.Width + sourceX;
          // Reads the mirrored row: on a height of 4, row 0 takes row 3.
          var position = (this.Height - (sourceY + 1)) * this.Width + sourceX;
          buffer[index] = this._image[position];
        }
      }

      buffer.CopyTo(this._image, 0);

      return this;
    }

    public bool IsColorUsed(ArgbColor color)
    {
      // Stops at the first match, so a colour near the top is found quickly.
      return this.TryFind((_, __, value) => value == color, out _);
    }

    public bool IsColorUsed(Color color)
    {
      return this.IsColorUsed(new ArgbColor(color));
    }

    /// <summary>
    /// Replaces the specified source color with a replacement.
    /// </summary>
    /// <param name="condition">Condition to replace.</param>
    /// <param name="replacment">Replacment to use when replacing color.</param>
    /// <returns></returns>
    public PixelMap Replace(Predicate<ArgbColor> condition, ArgbColor replacment)
    {
      // Each pixel is tested once against its original value and replaced in place.
      for (var i = 0; i < this.Count; i++)
      {
        var color = this[i];
        if (condition(color))
        {
          this[i] = replacment;
        }
      }

      return this;
    }

    /// <summary>
    /// Replaces the specified source color with a replacement.
    /// </summary>
    /// <param name="source">Color to replace.</param>
    /// <param name="replacement">Color to replace with.</param>
    /// <returns></returns>
    public PixelMap Replace(ArgbColor source, ArgbColor replacement)
    {
      return this.Replace(c => c == source, replacement);
    }

    /// <summary>
    /// Returns this instance as a one dimensional array.
    /// </summary>
    /// <returns></returns>
    public ArgbColor[] ToArray()
    {
      var colors = new ArgbColor[this.Count];
      // Returns a copy, so changes to the result do not affect this map.
      this._image.CopyTo(colors, 0);

      return colors;
    }

    /// <summary>
    /// Returns this instance as an Image object.
    /// </summary>
    /// <returns></returns>
    public Bitmap ToImage()
    {
      // The bitmap is always 32 bit ARGB, whatever the source format was.
      var image = new Bitmap(this.Width, this.Height, PixelFormat.Format32bppArgb);
      image.SetPixels(this._image);

      return image;
    }

    public bool TryFind(Func<int, int, ArgbColor, bool> predicate, out Point value)
    {
      var found = false;
      var y = 0;

      value = Point.Empty;

      // Scans row by row, left to right, so the first match in reading order wins; value stays
      // Point.Empty when nothing matches.
      for (; !found && y < this.Height; y++)
      {
        for (var x = 0; !found && x < this.Width; x++)
        {
          if (predicate(x, y, this[x, y]))
          {
            value = new Point(x, y);
            found = true;
            break;
          }
        }
      }

      return found;
    }

    #endregion Methods

    #region ICloneable Interface

    object ICloneable.Clone()
    {
      return this.Clone();
    }

    #endregion ICloneable Interface

    #region IEnumerable<ArgbColor> Interface

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>
    /// An <see cref="T:System.Collections.IEnumerator"/> that can be used to iterate through the collection.
    /// </returns>
    public IEnumerator<ArgbColor> GetEnumerator()
    {
      foreach (var color in this._image)
      {
        yield return color;
      }
    }

    #endregion IEnumerable<ArgbColor> Interface

    #region IEnumerable Interface

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #endregion IEnumerable Interface
  }
}
