/*
 * Tests whether a GDI+ pixel format has the Indexed flag set, meaning its pixels are palette
 * indices.
 */
using System.Drawing.Imaging;

namespace Cyotek.Drawing
{
  internal static class PixelFormatExtensions
  {
    #region Static Methods

    public static bool IsIndexed(this PixelFormat pixelFormat)
    {
      return (pixelFormat & PixelFormat.Indexed) != 0;
    }

    #endregion
  }
}
