#region Using Directives

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

#endregion

namespace Cyotek.Drawing
{
  /// <summary>
  /// Represents a wrapper to allow fast access to a bitmap.
  /// </summary>
  [Obsolete("Use BitmapData")]
  internal sealed class KernelBitmap
  {
    #region Constants

    public const int BitsPerPixelArgb = 32;

    #endregion

    #region Public Fields

    public byte[] PixelBuffer;

    public int RowStride;

    #endregion

    #region Private Fields

    /// <summary>
    /// Bitmap data information
    /// </summary>
    private BitmapData _bitmapData;

    /// <summary>
    /// Bitmap instance
    /// </summary>
    private Bitmap _image;

    /// <summary>
    /// Indicates if we've locked the bitmap data
    /// </summary>
    private bool _locked;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="KernelBitmap"/> class.
    /// </summary>
    /// <param name="image">The image to use.</param>
    public KernelBitmap(Bitmap image)
    {
      this.Source = image;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the source image.
    /// </summary>
    public Bitmap Source
    {
      get
      {
        return _image;
      }
      private set
      {
        _image = value;
      }
    }

    /// <summary>
    /// Gets the height of the image.
    /// </summary>
    public int Height
    {
      get
      {
        return this.Source.Height;
      }
    }

    /// <summary>
    /// Gets a value indicating if we've locked the bitmap or not.
    /// </summary>
    public bool PixelsLoaded
    {
      get
      {
        return _locked;
      }
      private set
      {
        _locked = value;
      }
    }

    /// <summary>
    /// Gets the width of the image.
    /// </summary>
    public int Width
    {
      get
      {
        return this.Source.Width;
      }
    }

    /// <summary>
    /// Applies the specified filter.
    /// </summary>
    /// <param name="filter">The filter to apply.</param>
    /// <param name="keepLocked">if set to <c>true</c> the returned bitmap is left locked.</param>
    public KernelBitmap ApplyFilter(Filter filter, bool keepLocked)
    {
      KernelBitmap bitmap;
      int halfKernelX;
      int halfKernelY;
      int maxX;
      int maxY;
      int uboundKernelY;
      int uboundKernelX;
      bool wasLocked;

      wasLocked = this.PixelsLoaded;

      // The clone is a new blank bitmap of the same size, not a copy of these pixels, so any
      // destination pixel the filter skips stays transparent black.
      bitmap = this.Clone();

      // The source must be locked before it is read, and the clone before it is written, because
      // every accessor reads _bitmapData.Stride and PixelBuffer.
      this.LockPixels();
      bitmap.LockPixels();

      // The kernel is indexed [row, column], so dimension 1 is horizontal and dimension 0
      // vertical. For a 3x3 kernel the upper bound is 2, giving an offset of -1, so sampling
      // starts one pixel left of and above the centre.
      halfKernelX = -(filter.Kernel.GetUpperBound(1) / 2);
      halfKernelY = -(filter.Kernel.GetUpperBound(0) / 2);

      // For a 3x3 kernel on a 10-pixel-wide image maxX is 8, and with x starting at 1 the loop
      // covers columns 1 to 8, keeping every sample inside the buffer. Border pixels are never
      // written and keep whatever the clone holds.
      maxX = this.Width - filter.Kernel.GetUpperBound(1);
      maxY = this.Height - filter.Kernel.GetUpperBound(0);

      uboundKernelY = filter.Kernel.GetUpperBound(0);
      uboundKernelX = filter.Kernel.GetUpperBound(1);

      for (int x = -halfKernelX; x <= maxX; x++)
      {
        for (int y = -halfKernelY; y <= maxY; y++)
        {
          bool skipPixel = false;

          float red = 0.0F;
          float green = 0.0F;
          float blue = 0.0F;
          byte alpha;

          for (int i = 0; i <= uboundKernelY; i++)
          {
            for (int j = 0; j <= uboundKernelX; j++)
            {
              int dx;
              int dy;
              byte pixelRed;
              byte pixelGreen;
              byte pixelBlue;
              byte pixelAlpha;

              dx = x + j + halfKernelX;
              dy = y + i + halfKernelY;

              this.GetPixelComponents(dx, dy, out pixelRed, out pixelGreen, out pixelBlue, out pixelAlpha);

              // A fully transparent sample anywhere under the kernel abandons the whole
              // destination pixel, so transparent regions bleed outward by half the kernel size.
              if (pixelAlpha == 0)
              {
                skipPixel = true;
                break;
              }

              red += (pixelRed * filter.Kernel[i, j]);
              green += (pixelGreen * filter.Kernel[i, j]);
              blue += (pixelBlue * filter.Kernel[i, j]);
            }

            // The inner break only leaves the column loop; this second break is needed to leave
            // the row loop as well.
            if (skipPixel)
            {
              break;
            }
          }

          if (!skipPixel)
          {
            // The weighted sum is divided by the filter weight, shifted by the offset and clamped
            // to 0..255 before the byte cast. Without the clamp the cast would wrap, turning 260
            // into 4.
            red = filter.Offset + (red / filter.Weight);
            red = red < 0 ? 0 : red;
            red = (red > 255 ? 255 : red);

            green = filter.Offset + (green / filter.Weight);
            green = (green < 0 ? 0 : green);
            green = (green > 255 ? 255 : green);

            blue = filter.Offset + (blue / filter.Weight);
            blue = (blue < 0 ? 0 : blue);
            blue = (blue > 255 ? 255 : blue);

            // Alpha is copied from the source pixel at the centre rather than filtered.
            alpha = this.GetAlpha(x, y);

            bitmap.SetPixel(x, y, (byte)red, (byte)green, (byte)blue, alpha);
          }
        }
      }

      // When keepLocked is true the caller owns the returned bitmap's lock and must call
      // UnlockPixels, or its pixels never reach the Bitmap.
      if (!keepLocked)
      {
        bitmap.UnlockPixels();
      }

      // Only a lock taken here is released, so a caller that had already locked this bitmap keeps
      // its lock.
      if (!wasLocked)
      {
        this.UnlockPixels();
      }

      return bitmap;
    }

    /// <summary>
    /// Converts the image to greyscale using the average of the color channels.
    /// </summary>
    public void ToGrayscaleAverage()
    {
      byte red;
      byte green;
      byte blue;
      byte alpha;
      byte newColor;
      bool wasLocked;

      wasLocked = this.PixelsLoaded;

      if (!this.PixelsLoaded)
      {
        this.LockPixels();
      }

      for (int y = 0; y < this.Height; y++)
      {
        for (int x = 0; x < this.Width; x++)
        {
          this.GetPixelComponents(x, y, out red, out green, out blue, out alpha);

          // The sum is done in int, so 255+255+255 does not overflow a byte before the division.
          newColor = (byte)((red + green + blue) / 3);

          this.SetPixel(x, y, newColor, newColor, newColor, alpha);
        }
      }

      if (!wasLocked)
      {
        this.UnlockPixels();
      }
    }

    /// <summary>
    /// Converts the image to greyscale using weighted color channels.
    /// </summary>
    public void ToGrayscaleLuminance()
    {
      bool wasLocked;

      wasLocked = this.PixelsLoaded;

      if (!this.PixelsLoaded)
      {
        this.LockPixels();
      }

      byte gray;
      byte red;
      byte green;
      byte blue;
      byte alpha;

      for (int y = 0; y < this.Height; y++)
      {
        for (int x = 0; x < this.Width; x++)
        {
          this.GetPixelComponents(x, y, out red, out green, out blue, out alpha);

          // The weights add to 1.0, so the result stays within 0..255; for example, red 100, green
          // 200 and blue 50 give 30 + 100 + 10 = 140.
          gray = (byte)((0.3 * red) + (0.5 * green) + (0.2 * blue));

          this.SetPixel(x, y, gray, gray, gray, alpha);
        }
      }

      if (!wasLocked)
      {
        this.UnlockPixels();
      }
    }

    /// <summary>
    /// Clears the red channel to 0.
    /// </summary>
    public void ClearRedChannel()
    {
      bool wasLocked;

      wasLocked = this.PixelsLoaded;

      if (!this.PixelsLoaded)
      {
        this.LockPixels();
      }

      for (int y = 0; y < this.Height; y++)
      {
        for (int x = 0; x < this.Width; x++)
        {
          this.SetRed(x, y, 0);
        }
      }

      if (!wasLocked)
      {
        this.UnlockPixels();
      }
    }

    /// <summary>
    /// Clears the blue channel to 0.
    /// </summary>
    public void ClearBlueChannel()
    {
      bool wasLocked;

      wasLocked = this.PixelsLoaded;

      if (!this.PixelsLoaded)
      {
        this.LockPixels();
      }

      for (int y = 0; y < this.Height; y++)
      {
        for (int x = 0; x < this.Width; x++)
        {
          this.SetBlue(x, y, 0);
        }
      }

      if (!wasLocked)
      {
        this.UnlockPixels();
      }
    }

    /// <summary>
    /// Clears the green channel to 0.
    /// </summary>
    public void ClearGreenChannel()
    {
      bool wasLocked;

      wasLocked = this.PixelsLoaded;

      if (!this.PixelsLoaded)
      {
        this.LockPixels();
      }

      for (int y = 0; y < this.Height; y++)
      {
        for (int x = 0; x < this.Width; x++)
        {
          this.SetGreen(x, y, 0);
        }
      }

      if (!wasLocked)
      {
        this.UnlockPixels();
      }
    }

    /// <summary>
    /// Clones a KernelBitmap.
    /// </summary>
    /// <returns>The cloned KernelBitmap.</returns>
    public KernelBitmap Clone()
    {
      KernelBitmap clone;
      bool wasLocked;

      wasLocked = this.PixelsLoaded;

      if (!this.PixelsLoaded)
      {
        this.LockPixels();
      }

      // MemberwiseClone copies the PixelBuffer and _bitmapData references as well. Source and
      // PixelsLoaded are then reset so the clone locks its own bitmap, and LockPixels replaces the
      // shared buffer.
      clone = (KernelBitmap)this.MemberwiseClone();

      clone.Source = new Bitmap(this.Source.Width, this.Source.Height);
      clone.PixelsLoaded = false;

      if (!wasLocked)
      {
        this.UnlockPixels();
      }

      return clone;
    }

    /// <summary>
    /// Gets the alpha value of a pixel from the bitmap.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <returns>
    /// The alpha value at the specified coordinates.
    /// </returns>
    public byte GetAlpha(int x, int y)
    {
      int position;
      byte alpha;

      // Each pixel is 4 bytes stored in memory as blue, green, red, alpha, and each row starts at
      // a multiple of Stride, which may be wider than Width * 4. For example, with a stride of 40,
      // pixel (2, 3) is at 3*40 + 2*4 = 128.
      position = (y * _bitmapData.Stride) + (x * 4);

      alpha = this.PixelBuffer[position + 3];

      return alpha;
    }

    /// <summary>
    /// Gets the blue value of a pixel from the bitmap.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <returns>
    /// The blue value at the specified coordinates.
    /// </returns>
    public byte GetBlue(int x, int y)
    {
      int position;
      byte blue;

      position = (y * _bitmapData.Stride) + (x * 4);

      blue = this.PixelBuffer[position];

      return blue;
    }

    /// <summary>
    /// Gets the green value of a pixel from the bitmap.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <returns>
    /// The green value at the specified coordinates.
    /// </returns>
    public byte GetGreen(int x, int y)
    {
      int position;
      byte green;

      position = (y * _bitmapData.Stride) + (x * 4);

      green = this.PixelBuffer[position + 1];

      return green;
    }

    /// <summary>
    /// Gets the color of a pixel from the bitmap.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <returns></returns>
    public Color GetPixel(int x, int y)
    {
      byte alpha;
      byte blue;
      byte green;
      byte red;
      int position;

      position = (y * _bitmapData.Stride) + (x * 4);

      alpha = this.PixelBuffer[position + 3];
      red = this.PixelBuffer[position + 2];
      green = this.PixelBuffer[position + 1];
      blue = this.PixelBuffer[position];

      return Color.FromArgb(alpha, red, green, blue);
    }

    /// <summary>
    /// Retrieves the value of a pixel in the bitmap.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <param name="red">The red.</param>
    /// <param name="green">The green.</param>
    /// <param name="blue">The blue.</param>
    /// <param name="alpha">The alpha.</param>
    public void GetPixelComponents(int x, int y, out byte red, out byte green, out byte blue, out byte alpha)
    {
      int position;

      position = (y * _bitmapData.Stride) + (x * 4);

      alpha = this.PixelBuffer[position + 3];
      red = this.PixelBuffer[position + 2];
      green = this.PixelBuffer[position + 1];
      blue = this.PixelBuffer[position];
    }

    /// <summary>
    /// Gets the red value of a pixel from the bitmap.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <returns>
    /// The red value at the specified coordinates.
    /// </returns>
    public byte GetRed(int x, int y)
    {
      int position;
      byte red;

      position = (y * _bitmapData.Stride) + (x * 4);

      red = this.PixelBuffer[position + 2];

      return red;
    }

    /// <summary>
    /// Inverts the red, green and blue channels.
    /// </summary>
    public void InvertColors()
    {
      bool wasLocked;

      wasLocked = this.PixelsLoaded;

      if (!this.PixelsLoaded)
      {
        this.LockPixels();
      }

      for (int y = 0; y < this.Height; ++y)
      {
        for (int x = 0; x < this.Width; ++x)
        {
          byte red;
          byte green;
          byte blue;
          byte alpha;

          // Alpha is read back and written unchanged, so only the colour channels are inverted.
          red = (byte)(0xFF - this.GetRed(x, y));
          green = (byte)(0xFF - this.GetGreen(x, y));
          blue = (byte)(0xFF - this.GetBlue(x, y));
          alpha = this.GetAlpha(x, y);

          this.SetPixel(x, y, red, green, blue, alpha);
        }
      }

      if (!wasLocked)
      {
        this.UnlockPixels();
      }
    }

    /// <summary>
    /// Locks a bitmap into system memory.
    /// </summary>
    public void LockPixels()
    {
      // Calling this while already locked does nothing, so nested Lock/Unlock pairs do not nest.
      // The first UnlockPixels writes back and releases the lock.
      if (this.PixelsLoaded == false)
      {
        int byteCount;
        Rectangle r;

        r = new Rectangle(0, 0, _image.Width, _image.Height);

        // The lock always asks for 32bpp ARGB, so GDI+ converts other formats and the 4-byte
        // layout assumed by the accessors holds whatever the source format is.
        _bitmapData = _image.LockBits(r, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);

        byteCount = _bitmapData.Stride * _bitmapData.Height;
        this.PixelBuffer = new byte[byteCount];
        this.RowStride = _bitmapData.Stride;

        // Pixels are worked on in a managed copy. Edits reach the bitmap only when UnlockPixels
        // copies the buffer back.
        Marshal.Copy(_bitmapData.Scan0, this.PixelBuffer, 0, byteCount);

        this.PixelsLoaded = true;
      }
    }

    /// <summary>
    /// Sets the alpha value of a pixel in the bitmap.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <param name="alpha">The alpha.</param>
    public void SetAlpha(int x, int y, byte alpha)
    {
      int position;

      position = (y * _bitmapData.Stride) + (x * 4);

      this.PixelBuffer[position + 3] = alpha;
    }

    /// <summary>
    /// Sets the blue value of a pixel in the bitmap.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <param name="blue">The blue.</param>
    public void SetBlue(int x, int y, byte blue)
    {
      int position;

      position = (y * _bitmapData.Stride) + (x * 4);

      this.PixelBuffer[position] = blue;
    }

    /// <summary>
    /// Sets the green value of a pixel in the bitmap.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <param name="green">The green.</param>
    public void SetGreen(int x, int y, byte green)
    {
      int position;

      position = (y * _bitmapData.Stride) + (x * 4);

      this.PixelBuffer[position + 1] = green;
    }

    /// <summary>
    /// Sets a specific pixel in the bitmap.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <param name="color">The color.</param>
    public void SetPixelColor(int x, int y, Color color)
    {
      int position;

      position = (y * _bitmapData.Stride) + (x * 4);

      this.PixelBuffer[position] = color.B;
      this.PixelBuffer[position + 1] = color.G;
      this.PixelBuffer[position + 2] = color.R;
      this.PixelBuffer[position + 3] = color.A;
    }

    /// <summary>
    /// Sets an array of values in a pixel.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <param name="red">The red.</param>
    /// <param name="green">The green.</param>
    /// <param name="blue">The blue.</param>
    /// <param name="alpha">The alpha.</param>
    public void SetPixel(int x, int y, byte red, byte green, byte blue, byte alpha)
    {
      int position;

      position = (y * _bitmapData.Stride) + (x * 4);

      this.PixelBuffer[position] = blue;
      this.PixelBuffer[position + 1] = green;
      this.PixelBuffer[position + 2] = red;
      this.PixelBuffer[position + 3] = alpha;
    }

    /// <summary>
    /// Sets the red value of a pixel in the bitmap.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <param name="red">The red.</param>
    public void SetRed(int x, int y, byte red)
    {
      int position;

      position = (y * _bitmapData.Stride) + (x * 4);

      this.PixelBuffer[position + 2] = red;
    }

    /// <summary>
    /// Unlocks a bitmap from system memory.
    /// </summary>
    public void UnlockPixels()
    {
      if (this.PixelsLoaded == true)
      {
        int byteCount;

        // The same byte count as when locking is used, so the whole buffer, including any row
        // padding, is written back before UnlockBits releases the memory.
        byteCount = _bitmapData.Stride * _bitmapData.Height;

        Marshal.Copy(this.PixelBuffer, 0, _bitmapData.Scan0, byteCount);

        _image.UnlockBits(_bitmapData);

        // Both fields are cleared, so any pixel accessor called after unlocking fails instead of
        // editing a buffer that is no longer attached to the bitmap.
        _bitmapData = null;
        this.PixelBuffer = null;

        this.PixelsLoaded = false;
      }
    }

    #endregion
  }
}
