/*
 * Builds a Windows Forms cursor from a bitmap with a chosen hotspot and holds it until disposal.
 * Every constructor ends in CreateCursor, which turns the bitmap into a native icon handle,
 * rewrites its hotspot and builds a cursor from it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Win32;

namespace Cyotek.Windows.Forms
{
  public sealed class CustomCursor : IDisposable
  {
    #region Instance Fields

    private Cursor _cursor;

    private bool _disposedValue;

    #endregion

    #region Constructors

    public CustomCursor(Bitmap cursor)
      : this(cursor, Point.Empty)
    {
    }

    public CustomCursor(Bitmap cursor, Point hotspot)
      : this(cursor, hotspot.X, hotspot.Y)
    {
    }

    public CustomCursor(Bitmap cursor, int xHotspot, int yHotspot)
    {
      _cursor = CreateCursor(cursor, xHotspot, yHotspot);
    }

    #endregion

    #region Properties

    public Cursor Cursor => _cursor;

    [Browsable(false)]
    public bool IsDisposed => _disposedValue;

    #endregion

    #region  Methods

    ~CustomCursor()
    {
      _cursor?.Dispose();
    }

    public static Cursor CreateCursor(Bitmap cursor, int xHotspot, int yHotspot)
    {
      // GetIconInfo fills this from the bitmap's icon handle. The hotspot is then overwritten, and
      // fIcon is cleared so CreateIconIndirect produces a cursor rather than an icon.
      NativeStructs.ICONINFO tmp = default(NativeStructs.ICONINFO);
      IntPtr ptr;

      ptr = cursor.GetHicon();

      NativeMethods.GetIconInfo(ptr, ref tmp);
      tmp.xHotspot = xHotspot;
      tmp.yHotspot = yHotspot;
      tmp.fIcon = false;

      Cursor result = new Cursor(NativeMethods.CreateIconIndirect(ref tmp));

      // Once the cursor handle exists, the color and mask bitmaps that GetIconInfo handed back and
      // the temporary icon from GetHicon are no longer needed. Win32 leaves these for the caller
      // to free.
      if (tmp.hbmColor != IntPtr.Zero)
      {
        NativeMethods.DeleteObject(tmp.hbmColor);
      }

      if (tmp.hbmMask != IntPtr.Zero)
      {
        NativeMethods.DeleteObject(tmp.hbmMask);
      }

      if (ptr != IntPtr.Zero)
      {
        NativeMethods.DestroyIcon(ptr);
      }

      return result;
    }

    public void Dispose()
    {
      Dispose(disposing: true);

      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Runs its body at most once, guarded by _disposedValue. Only the Dispose() path, where
    /// disposing is true, releases the Cursor and clears the field, so Cursor returns null
    /// afterwards.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (!_disposedValue)
      {
        if (disposing)
        {
          if (_cursor != null)
          {
            _cursor.Dispose();
          }

          _cursor = null;
        }

        _disposedValue = true;
      }
    }

    #endregion
  }
}
