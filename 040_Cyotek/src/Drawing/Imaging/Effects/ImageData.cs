/*
 * Holds an image as plain arrays that effects can read and write: either 8bpp palette indices with
 * an ArgbColorPalette, or one ArgbColor per pixel for 32bpp, along with the size and a transparent
 * palette index. FromBitmap and LoadFrom fill it from a GDI+ bitmap, Convert switches between the
 * two layouts in place, and ToBitmap turns it back into a bitmap. Validate checks that size,
 * format and arrays agree, and it runs before any conversion or export. The first known format is
 * remembered in OriginalFormat unless a permanent conversion overwrites it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using Cyotek.Drawing;

namespace Cyotek.Drawing.Imaging.Effects
{
  public class ImageData
  {
    #region Fields

    /// <summary>
    /// LoadFrom never fills this field. It is only set through the Bitmap property, and Clone
    /// copies it.
    /// </summary>
    private Bitmap _bitmap;

    /// <summary>
    /// After a conversion only the array for the current format is kept, and the other is set to
    /// null.
    /// </summary>
    private byte[] _indexedPixelData;

    private ImagePixelFormat _originalFormat;

    private ArgbColorPalette _palette;

    private ImagePixelFormat _pixelFormat;

    private ArgbColor[] _rawPixelData;

    private Size _size;

    private int _transparentIndex;
    
    #endregion

    #region Constructors

    public ImageData()
    {
      // A value of -1 means no palette entry is transparent, so converting to 32bpp leaves every
      // pixel opaque.
      _transparentIndex = -1;
    }

    #endregion

    #region  Static Methods

    public static ImageData FromBitmap(Bitmap bitmap)
    {
      ImageData data;

      if (bitmap == null)
      {
        throw new ArgumentNullException(nameof(bitmap));
      }

      data = new ImageData();
      data.LoadFrom(bitmap);

      return data;
    }

    /// <summary>
    /// Counts distinct values with a HashSet, and null input gives 0. For indexed data this counts
    /// the palette indices actually used, not the palette size: {0, 3, 3, 7} gives 3.
    /// </summary>
    private static int DistinctCount<T>(IEnumerable<T> values)
      where T : struct
    {
      int result;

      if (values != null)
      {
        HashSet<T> items;

        items = new HashSet<T>();

        foreach (T value in values)
        {
          items.Add(value);
        }

        result = items.Count;
      }
      else
      {
        result = 0;
      }

      return result;
    }

    #endregion

    #region Properties

    public Bitmap Bitmap
    {
      get => _bitmap;
      set => _bitmap = value;
    }

    public int ColorCount
    {
      get
      {
        int result;

        // Throws InvalidOperationException for any format other than 8bpp indexed and 32bpp ARGB,
        // including Unknown on a fresh instance.
        switch (_pixelFormat)
        {
          case ImagePixelFormat.Format8bppIndexed:
            result = DistinctCount(_indexedPixelData);
            break;
          case ImagePixelFormat.Format32bppArgb:
            result = _rawPixelData?.ColorCount() ?? 0;
            break;
          default:
            throw new InvalidOperationException();
        }

        return result;
      }
    }

    public ImagePixelFormat Format
    {
      get => _pixelFormat;
      set
      {
        // The first change away from Unknown records OriginalFormat, and later changes leave it
        // alone. Loading a 32bpp bitmap and then converting to 8bpp still reports 32bpp as the
        // original.
        if (_pixelFormat != value)
        {
          if (_originalFormat == ImagePixelFormat.Unknown)
          {
            _originalFormat = value;
          }

          _pixelFormat = value;
        }
      }
    }

    public int Height => _size.Height;

    public byte[] IndexedPixelData
    {
      get => _indexedPixelData;
      set => _indexedPixelData = value;
    }

    public bool IsIndexed => ((PixelFormat) _pixelFormat).IsIndexed();

    public ArgbColor this[int x, int y]
    {
      // Row-major: with Width 10, (3, 2) maps to 2 * 10 + 3 = 23.
      get => this[y * this.Width + x];
      set => this[y * this.Width + x] = value;
    }

    public ArgbColor this[int index]
    {
      // Reads and writes only the 32bpp array, which is null while the data is in 8bpp indexed
      // form.
      get => _rawPixelData[index];
      set => _rawPixelData[index] = value;
    }

    public ImagePixelFormat OriginalFormat
    {
      get => _originalFormat;
      protected set => _originalFormat = value;
    }

    public ArgbColorPalette Palette
    {
      get => _palette;
      set => _palette = value;
    }

    public ArgbColor[] RawPixelData
    {
      get => _rawPixelData;
      set => _rawPixelData = value;
    }

    public Size Size
    {
      get => _size;
      set => _size = value;
    }

    public int TransparentIndex
    {
      get => _transparentIndex;
      set => _transparentIndex = value;
    }

    public int Width => _size.Width;

    #endregion

    #region  Methods

    public bool CanConvert(ImagePixelFormat format)
    {
      bool result;

      result = false;

      // Asking for the current format reports false, which lets EffectProcessor skip the
      // conversion.
      if (_pixelFormat != format)
      {
        // There is no default branch: every target other than 8bpp and 32bpp, such as 24bpp, All
        // or Unknown, yields false.
        switch (format)
        {
          case ImagePixelFormat.Format8bppIndexed:
            // Needs fewer than 256 distinct colours, so 255 passes and 256 does not. From 32bpp
            // every alpha must also be 0 or 255, because converting back from indexed rebuilds
            // alpha only as those two values. ColorCount throws if the current format is neither
            // supported layout.
            result = ColorCount < 256;

            if (result && _pixelFormat == ImagePixelFormat.Format32bppArgb)
            {
              result = _rawPixelData.All(c => c.A == 0 || c.A == 255);
            }
            break;
          case ImagePixelFormat.Format32bppArgb:
            result = true;
            break;
        }
      }

      return result;
    }

    public virtual ImageData Clone()
    {
      ImageData result;

      // MemberwiseClone copies each field as it stands. The palette and bitmap are then replaced
      // with copies of their own.
      result = (ImageData)this.MemberwiseClone();
      result.Palette = _palette?.Clone();

      result.Bitmap = _bitmap?.Copy();

      return result;
    }

    public void Convert(ImagePixelFormat format)
    {
      // A temporary conversion: OriginalFormat is left unchanged.
      this.Convert(format, false);
    }

    public void Convert(ImagePixelFormat format, bool permanent)
    {
      // Does nothing, and skips validation, when the data is already in the requested format.
      if (_pixelFormat != format)
      {
        // Validation comes first, so a conversion never starts from arrays that disagree with the
        // size or format.
        this.Validate();

        switch (format)
        {
          case ImagePixelFormat.Format8bppIndexed:
            this.ConvertTo8BppArgb();
            break;
          case ImagePixelFormat.Format32bppArgb:
            this.ConvertTo32BppArgb();
            break;
          // Format stays at 32bppArgb afterwards, so asking for 24bpp again repeats the alpha
          // reset.
          case ImagePixelFormat.Format24bppRgb:
            this.ConvertTo24BppRgb();
            break;
          default:
            throw new ArgumentException("Unsupported pixel format.", nameof(format));
        }

        // A permanent conversion makes the new format the one reported as original.
        if (permanent)
        {
          _originalFormat = format;
        }
      }
    }

    public bool IsValid()
    {
      bool result;

      // Any exception from Validate maps to false.
      try
      {
        this.Validate();
        result = true;
      }
      catch
      {
        result = false;
      }

      return result;
    }

    public virtual void LoadFrom(Bitmap bitmap)
    {
      IndexedBitmap temp;

      if (bitmap == null)
      {
        throw new ArgumentNullException(nameof(bitmap));
      }

      // Only 8bpp indexed and 32bpp ARGB bitmaps are accepted. Any other format throws before a
      // field is changed.
      switch (bitmap.PixelFormat)
      {
        case PixelFormat.Format8bppIndexed:
          temp = new IndexedBitmap(bitmap);
          _indexedPixelData = temp.PixelData;
          _palette = temp.Palette;
          break;
        case PixelFormat.Format32bppArgb:
          _rawPixelData = bitmap.GetPixels();
          break;
        default:
          throw new ArgumentException("Bitmap contains an unsupported pixel format.", nameof(bitmap));
      }

      // The cast relies on ImagePixelFormat sharing its values with PixelFormat.
      this.Format = (ImagePixelFormat)bitmap.PixelFormat;
      this.Size = bitmap.Size;
    }

    public void LoadMap(ArgbColor[] palette, byte[] map)
    {
      this.LoadMap(palette, map, new Rectangle(Point.Empty, _size));
    }

    public void LoadMap(ArgbColor[] palette, byte[] map, Rectangle rect)
    {
      int width;

      width = _size.Width;

      // The map and the pixel array share the full-width index, so the map must cover the whole
      // image even when rect is smaller. With width 4, rect (1, 1, 2, 1) writes indices 5 and 6.
      for (int y = rect.Top; y < rect.Bottom; y++)
      {
        for (int x = rect.Left; x < rect.Right; x++)
        {
          int index;

          index = y * width + x;
          this[index] = palette[map[index]];
        }
      }
    }

    public virtual Bitmap ToBitmap()
    {
      Bitmap result;

      // Throws through Validate when size, format and data disagree.
      this.Validate();

      switch (_pixelFormat)
      {
        case ImagePixelFormat.Format8bppIndexed:
          result = IndexedBitmap.ToBitmap(_indexedPixelData, _palette, _size);
          break;
        case ImagePixelFormat.Format32bppArgb:
          result = _rawPixelData.ToBitmap(_size);
          break;
        default:
          throw new InvalidOperationException();
      }

      return result;
    }

    public void Validate()
    {
      if (_size.Width < 1 || _size.Height < 1)
      {
        throw new InvalidOperationException("Unsupported image size.");
      }

      // Unknown and every other format fail here, so a freshly constructed ImageData is never
      // valid.
      switch (_pixelFormat)
      {
        case ImagePixelFormat.Format8bppIndexed:
          if (_palette == null)
          {
            throw new InvalidOperationException("Color palette not available.");
          }

          if (_palette.Count > 256)
          {
            throw new InvalidOperationException("Too many colors in palette.");
          }

          // The index array must hold exactly one byte per pixel of the size's area.
          if (_indexedPixelData == null || _indexedPixelData.Length != _size.GetArea())
          {
            throw new InvalidOperationException("Pixel data not set or is of incorrect length.");
          }
          break;
        case ImagePixelFormat.Format32bppArgb:
          if (_rawPixelData == null || _rawPixelData.Length != _size.GetArea())
          {
            throw new InvalidOperationException("Pixel data not set or is of incorrect length.");
          }
          break;
        default:
          throw new InvalidOperationException("Unsupported pixel format.");
      }
    }

    private void ConvertTo32BppArgb()
    {
      // Throws InvalidOperationException for any current format other than 8bpp indexed.
      if (_pixelFormat == ImagePixelFormat.Format8bppIndexed)
      {
        ArgbColor[] pixels;

        pixels = new ArgbColor[_indexedPixelData.Length];

        for (int i = 0; i < _indexedPixelData.Length; i++)
        {
          int pixel;

          pixel = _indexedPixelData[i];
          // Alpha comes only from TransparentIndex, whatever alpha the palette colour has. With
          // TransparentIndex 5, index 5 gets alpha 0 and index 2 gets alpha 255.
          pixels[i] = ArgbColor.FromArgb(pixel == _transparentIndex ? 0 : 255, _palette[pixel].ToColor());
        }

        // The indexed array and palette are dropped, so the data now lives only in RawPixelData.
        this.Format = ImagePixelFormat.Format32bppArgb;
        _indexedPixelData = null;
        _palette = null;
        _rawPixelData = pixels;
      }
      else
      {
        throw new InvalidOperationException("The current format cannot be converted.");
      }
    }

    private void ConvertTo24BppRgb()
    {
      // The pixels stay in the 32bpp layout; only the alpha channel is dropped.
      if (_pixelFormat == ImagePixelFormat.Format8bppIndexed)
      {
        // Indexed data is first expanded so the alpha loop has a 32bpp array to work on.
        this.ConvertTo32BppArgb();
      }

      for (int i = 0; i < _rawPixelData.Length; i++)
      {
        _rawPixelData[i].A = 255;
      }
    }

    private void ConvertTo8BppArgb()
    {
      if (_pixelFormat == ImagePixelFormat.Format32bppArgb)
      {
        // Accepts up to 256 colours, one more than CanConvert allows.
        if (_rawPixelData.ColorCount() > 256)
        {
          throw new InvalidOperationException("Current image is greater than 256 colors");
        }

        // The palette is built from the colours present, then each pixel is mapped to its palette
        // index. TransparentIndex is not changed here.
        _palette = _rawPixelData.GetColorTable();
        _indexedPixelData = _rawPixelData.GetIndexedPixels(_palette);
        _rawPixelData = null;
        this.Format = ImagePixelFormat.Format8bppIndexed;
      }
    }

    #endregion
  }
}
