/*
 * Holds one image's pixels either as 8-bit palette indices with a palette or as 32-bit ARGB
 * colors, and converts between that data and GDI+ bitmaps. LoadFrom fills one form from a file or
 * Image and clears the other. Setting IndexedPixelData or RawPixelData also switches ColorDepth
 * and drops the other form. GetImage prefers indexed data when the depth is 8-bit or lower, while
 * GetImageData prefers raw colors. Size is stored apart from the arrays and is compared with their
 * lengths only in IsValid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using Cyotek.Drawing;

namespace Cyotek.Spriter
{
  public class ImageData
  {
    #region Constants

    /// <summary>
    /// Passed as the transparent index when GetImage builds a bitmap from indexed data.
    /// </summary>
    private const int NoTransparentIndex = -1;

    #endregion Constants

    #region Fields

    private ColorDepth _colorDepth;

    private byte[] _indexedPixelData;

    private ArgbColorPalette _palette;

    private ArgbColor[] _pixelData;

    private Size _size;

    #endregion Fields

    #region Constructors

    public ImageData()
    {
      // A new instance holds empty arrays rather than null and reports 32-bit depth.
      _pixelData = Array.Empty<ArgbColor>();
      _indexedPixelData = Array.Empty<byte>();
      _colorDepth = ColorDepth.Depth32Bit;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageData" /> class.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    public ImageData(string fileName)
      : this()
    {
      this.LoadFrom(fileName);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageData" /> class.
    /// </summary>
    /// <param name="image">The image.</param>
    public ImageData(Image image)
      : this()
    {
      this.LoadFrom(image);
    }

    #endregion Constructors

    #region Properties

    [Category("Data")]
    [DefaultValue(ColorDepth.Depth32Bit)]
    public ColorDepth ColorDepth
    {
      get { return _colorDepth; }
      set { _colorDepth = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int Height
    {
      get { return _size.Height; }
      set { _size.Height = value; }
    }

    [Category("Data")]
    [DefaultValue(null)]
    public byte[] IndexedPixelData
    {
      get { return _indexedPixelData; }
      set
      {
        // Null becomes an empty array. The raw colors are dropped but the palette is kept, so the
        // palette can be assigned before or after the indices.
        _indexedPixelData = value ?? Array.Empty<byte>();

        _colorDepth = ColorDepth.Depth8Bit;
        _pixelData = null;
      }
    }

    [Category("Data")]
    [DefaultValue(null)]
    public ArgbColorPalette Palette
    {
      get { return _palette; }
      set { _palette = value; }
    }

    [Category("Data")]
    [DefaultValue(null)]
    public ArgbColor[] RawPixelData
    {
      get { return _pixelData; }
      set
      {
        // Raw colors replace both the indices and the palette.
        _pixelData = value ?? Array.Empty<ArgbColor>();

        _colorDepth = ColorDepth.Depth32Bit;
        _indexedPixelData = null;
        _palette = null;
      }
    }

    [Category("Layout")]
    [DefaultValue(typeof(Size), "0, 0")]
    public Size Size
    {
      get { return _size; }
      set { _size = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int Width
    {
      get { return _size.Width; }
      set { _size.Width = value; }
    }

    #endregion Properties

    #region Methods

    #region Public Methods

    public Bitmap GetImage()
    {
      Bitmap result;

      // The size is checked first, so pixel data without a valid size still yields null.
      if (!_size.IsValid())
      {
        result = null;
      }
      else if (_colorDepth <= ColorDepth.Depth8Bit && !_indexedPixelData.IsEmpty())
      {
        // This branch is taken only when the depth is 8-bit or lower; at a higher depth the raw
        // colors are used even if indices exist.
        result = IndexedBitmap.ToBitmap(_indexedPixelData, _palette, _size, NoTransparentIndex);
      }
      else if (!_pixelData.IsEmpty())
      {
        result = _pixelData.ToBitmap(_size);
      }
      else
      {
        result = null;
      }

      return result;
    }

    public ArgbColor[] GetImageData()
    {
      ArgbColor[] result;

      if (!_pixelData.IsEmpty())
      {
        int count;

        count = _pixelData.Length;
        result = new ArgbColor[count];

        // The caller gets a new array, so changing it does not alter this instance.
        Array.Copy(_pixelData, result, count);
      }
      else if (_indexedPixelData != null && _indexedPixelData.Length != 0)
      {
        ArgbColorPalette palette;

        palette = _palette;

        if (palette == null)
        {
          // Indexed data is useless without a palette, so this is an error rather than a null
          // result.
          throw new InvalidDataException("No palette is defined.");
        }

        result = new ArgbColor[_indexedPixelData.Length];

        for (int i = 0; i < _indexedPixelData.Length; i++)
        {
          // Each index byte is looked up in the palette, so bytes 0, 2, 0 give palette[0],
          // palette[2], palette[0].
          result[i] = palette[_indexedPixelData[i]];
        }
      }
      else
      {
        // Null means neither form holds any pixels.
        result = null;
      }

      return result;
    }

    public virtual bool IsValid()
    {
      int area;

      area = _size.GetArea();

      if (!_size.IsValid())
      {
        return false;
      }

      // Either array is accepted if its length equals the area of Size.
      if (_indexedPixelData != null && _indexedPixelData.Length == area)
      {
        return true;
      }

      if (_pixelData != null && _pixelData.Length == area)
      {
        return true;
      }

      return false;
    }

    public void LoadFrom(string fileName)
    {
      // The file image is disposed once its pixels are copied, so the file is not left open.
      using (Image source = Image.FromFile(fileName))
      {
        this.LoadFrom(source);
      }
    }

    public void LoadFrom(Image image)
    {
      if (image == null)
      {
        throw new ArgumentNullException(nameof(image));
      }

      // Everything is cleared first so nothing from an earlier load survives in the branch not
      // taken.
      _pixelData = null;
      _indexedPixelData = null;
      _palette = null;

      if (image.Is8Bpp())
      {
        IndexedBitmap indexedBitmap;

        indexedBitmap = new IndexedBitmap((Bitmap)image);
        _colorDepth = ColorDepth.Depth8Bit;
        _palette = new ArgbColorPalette(indexedBitmap.Palette);
        _indexedPixelData = indexedBitmap.PixelData;
      }
      else
      {
        Bitmap temp;

        // The copy is read as ARGB colors and disposed in the finally block even if reading
        // throws.
        temp = image.Copy();

        try
        {
          _pixelData = temp.GetPixels();
        }
        finally
        {
          if (temp != null)
          {
            temp.Dispose();
          }
        }

        _colorDepth = ColorDepth.Depth32Bit;
      }

      // Size always comes from the source image, whichever branch ran.
      _size = image.Size;
    }

    #endregion Public Methods

    #endregion Methods
  }
}
