/*
 * Copies pixels between a GDI+ 8bpp indexed bitmap and a packed array of one palette index per
 * pixel. The constructor reads the palette and the rows out of a bitmap; ToBitmap goes the other
 * way, building a new bitmap from indices and a palette. Each row is copied separately, which
 * drops or adds the padding GDI+ puts at the end of every scan line.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Cyotek.Drawing
{
  /// <summary>
  /// The palette and the one-byte-per-pixel indices of an 8bpp indexed bitmap.
  /// </summary>
  public class IndexedBitmap
  {
    #region Constructors

    public IndexedBitmap(Bitmap bitmap)
    {
      BitmapData data;
      int width;
      int height;

      width = bitmap.Width;
      height = bitmap.Height;

      this.Palette = new ArgbColorPalette(bitmap.Palette.Entries);
      // The array has no row padding: the index of pixel (x, y) is at y * width + x.
      this.PixelData = new byte[width * height];

      data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format8bppIndexed);

      try
      {
        for (int y = 0; y < height; y++)
        {
          // Only width bytes are copied from each row, skipping the stride padding; with width 10
          // and stride 12, row 1 starts at source byte 12 but at array byte 10.
          Marshal.Copy(data.Scan0 + y * data.Stride, this.PixelData, y * width, width);
        }
      }
      finally
      {
        // The finally block unlocks the bitmap even if a copy throws.
        bitmap.UnlockBits(data);
      }
    }

    #endregion

    #region Properties

    public ArgbColorPalette Palette { get; }

    public byte[] PixelData { get; }

    #endregion

    #region Static Methods

    public static Bitmap ToBitmap(byte[] data, ArgbColorPalette palette, Size size)
    {
      return ToBitmap(data, palette, size, -1);
    }

    /// <summary>
    /// Creates an 8bpp indexed bitmap; the palette entry at <paramref name="transparentIndex"/>, if not -1, is made fully transparent.
    /// </summary>
    public static Bitmap ToBitmap(byte[] data, ArgbColorPalette palette, Size size, int transparentIndex)
    {
      Bitmap result;
      ColorPalette colorPalette;
      BitmapData bitmapData;

      result = new Bitmap(size.Width, size.Height, PixelFormat.Format8bppIndexed);
      colorPalette = result.Palette;

      for (int i = 0; i < colorPalette.Entries.Length; i++)
      {
        // Slots past the end of the given palette, or every slot when it is null, are filled with
        // black.
        colorPalette.Entries[i] = palette != null && i < palette.Count ? palette[i].ToColor() : Color.Black;
      }

      if (transparentIndex >= 0 && transparentIndex < colorPalette.Entries.Length)
      {
        // Only the alpha is cleared; the entry keeps its RGB.
        colorPalette.Entries[transparentIndex] = Color.FromArgb(0, colorPalette.Entries[transparentIndex]);
      }

      // Bitmap.Palette returns a copy, so the edited palette takes effect only once it is assigned
      // back.
      result.Palette = colorPalette;

      bitmapData = result.LockBits(new Rectangle(0, 0, size.Width, size.Height), ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);

      try
      {
        for (int y = 0; y < size.Height; y++)
        {
          // The data must hold at least width × height bytes, one packed row after another.
          Marshal.Copy(data, y * size.Width, bitmapData.Scan0 + y * bitmapData.Stride, size.Width);
        }
      }
      finally
      {
        result.UnlockBits(bitmapData);
      }

      return result;
    }

    #endregion
  }
}
