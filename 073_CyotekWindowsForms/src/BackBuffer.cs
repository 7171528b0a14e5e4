using System;
using System.Drawing;
using Cyotek.Win32;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Represents a bitmap buffer which can be used to render a complex GDI graphic without flickering. For more details, see the remarks section.
  /// </summary>
  /// <remarks><para>This class handles the process of creating a graphics buffer allowing graphics to be drawn off-screen, before being
  /// rendered to the actual graphics surface.</para></remarks>
  internal class BackBuffer : IDisposable
  {
    #region Fields

    private readonly int _height;

    private readonly int _width;

    private IntPtr _bitmap;

    private IntPtr _buffer;

    private IntPtr _old;

    private bool _suppressFinalizer = true;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="BackBuffer"/> class.
    /// </summary>
    /// <param name="gfx">The graphics surface.</param>
    /// <param name="width">The pixel width.</param>
    /// <param name="height">The pixel height.</param>
    /// <exception cref="ArgumentException">Graphics surface is null, or the size is not positive.</exception>
    /// <exception cref="SystemException">The buffer could not be created.</exception>
    public BackBuffer(Graphics gfx, int width, int height)
    {
      bool failed;
      IntPtr deviceContext;

      // A zero-size compatible bitmap cannot be created, so bad sizes are rejected before any
      // handle is taken.
      if (gfx == null || width <= 0 || height <= 0)
      {
        throw new ArgumentException("Incorrect parameter values.");
      }

      // Until ReleaseHdc runs, the Graphics object must not be drawn on, so every path below
      // reaches the release.
      deviceContext = gfx.GetHdc();

      failed = true;

      // Despite the names, _bitmap holds the memory DC and _buffer the bitmap selected into it.
      _bitmap = _buffer = NativeMethods.CreateCompatibleDC(deviceContext);

      if (_bitmap != IntPtr.Zero)
      {
        this._buffer = NativeMethods.CreateCompatibleBitmap(deviceContext, width, height);

        if (_buffer != IntPtr.Zero)
        {
          // The previous object is kept so dispose can select it back in; a GDI bitmap cannot be
          // deleted while it is still selected in a DC.
          this._old = NativeMethods.SelectObject(_bitmap, _buffer);

          if (this._old != IntPtr.Zero)
          {
            failed = false;
          }
          else
          {
            // On each failure path only the handles already created are released, in reverse
            // order.
            NativeMethods.DeleteObject(this._buffer);
            NativeMethods.DeleteDC(this._bitmap);
          }
        }
        else
        {
          NativeMethods.DeleteDC(this._bitmap);
        }
      }

      gfx.ReleaseHdc(deviceContext);

      if (failed)
      {
        // The exception is thrown only after the HDC has been released, so a failure leaves the
        // caller's Graphics usable.
        throw new SystemException("Buffer creation failed.");
      }

      this._width = width;
      this._height = height;
    }

    /// <summary>
    /// Finalizes an instance of the <see cref="BackBuffer"/> class.
    /// </summary>
    ~BackBuffer()
    {
      this.dispose();
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the buffer height.
    /// </summary>
    /// <value>The buffer height.</value>
    public int Height
    {
      get
      {
        return this._height;
      }
    }

    /// <summary>
    /// Gets the buffer width.
    /// </summary>
    /// <value>The buffer width.</value>
    public int Width
    {
      get
      {
        return this._width;
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Gets the Graphics buffer.
    /// </summary>
    /// <returns></returns>
    public Graphics GetGraphics()
    {
      // The caller owns the returned Graphics and must dispose it before DrawTo or Dispose.
      return this._bitmap == IntPtr.Zero ? null : Graphics.FromHdc(_bitmap);
    }

    /// <summary>
    /// Renders the buffer.
    /// </summary>
    /// <param name="target">The target graphics.</param>
    /// <param name="targetRectangle">The rectangle to draw into the target.</param>
    public void DrawTo(Graphics target, Rectangle targetRectangle)
    {
      if (target != null)
      {
        if (this._bitmap != IntPtr.Zero)
        {
          IntPtr deviceContext;

          deviceContext = target.GetHdc();

          if (deviceContext != IntPtr.Zero)
          {
            // Copies from the buffer's origin at the target rectangle's size, so a rectangle
            // larger than the buffer shows whatever lies beyond its bounds.
            NativeMethods.BitBlt(deviceContext, targetRectangle.Left, targetRectangle.Top, targetRectangle.Width, targetRectangle.Height, _bitmap, 0, 0, NativeConstants.RasterOperations.SourceCopy);
            target.ReleaseHdc(deviceContext);
          }
        }
      }
    }

    /// <summary>
    /// Flips the contents of the buffer vertically.
    /// </summary>
    public void FlipVertically()
    {
      if (this._bitmap != IntPtr.Zero)
      {
        // A negative destination height starting at the last row mirrors the rows. For example,
        // with height 100, source row 0 lands on row 99.
        NativeMethods.StretchBlt(this._bitmap, 0, this._height - 1, this._width, -this._height, this._bitmap, 0, 0, this._width, this._height, NativeConstants.RasterOperations.SourceCopy);
      }
    }

    /// <summary>
    /// Gets the color of a pixel at a specific location in the buffer.
    /// </summary>
    /// <param name="x">The x-coordinate of the pixel.</param>
    /// <param name="y">The y-coordinate of the pixel.</param>
    /// <returns></returns>
    /// <exception cref="ObjectDisposedException">Bitmap buffer has been disposed.</exception>
    public uint ReadPixel(int x, int y)
    {
      if (this._bitmap != IntPtr.Zero)
      {
        return NativeMethods.GetPixel(_bitmap, x, y);
      }
      else
      {
        throw new ObjectDisposedException(null, "The buffer bitmap has been disposed.");
      }
    }

    /// <summary>
    /// Sets the color of a pixel at a specific location in the buffer.
    /// </summary>
    /// <param name="x">The x-coordinate of the pixel.</param>
    /// <param name="y">The y-coordinate of the pixel.</param>
    /// <param name="color">The color.</param>
    /// <exception cref="ObjectDisposedException">Bitmap buffer has been disposed.</exception>
    public void WritePixel(int x, int y, uint color)
    {
      if (this._bitmap != IntPtr.Zero)
      {
        NativeMethods.SetPixel(_bitmap, x, y, color);
      }
      else
      {
        throw new ObjectDisposedException(null, "The buffer bitmap has been disposed.");
      }
    }

    private void dispose()
    {
      if (this._bitmap != IntPtr.Zero)
      {
        // The original object is selected back in before the DC is deleted, so the bitmap is no
        // longer selected and can be freed.
        NativeMethods.SelectObject(this._bitmap, this._old);
        NativeMethods.DeleteDC(this._bitmap);
        // Zeroed handles make a second dispose, or the finalizer after Dispose, do nothing.
        this._bitmap = this._old = IntPtr.Zero;
      }

      if (this._buffer != IntPtr.Zero)
      {
        NativeMethods.DeleteObject(this._buffer);
        this._buffer = IntPtr.Zero;
      }

      this._suppressFinalizer = false;
    }

    #endregion Methods

    #region IDisposable Members

    /// <summary>
    /// Releases all resources used by this <see cref="BackBuffer"/> object.
    /// </summary>
    public void Dispose()
    {
      this.dispose();
      // Native handles are already released, so the finalizer would have nothing left to free.
      GC.SuppressFinalize(this);
    }

    #endregion IDisposable Members
  }
}
