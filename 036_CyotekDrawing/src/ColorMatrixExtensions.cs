using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Provides extension methods for the <see cref="ColorMatrix"/> type.
  /// </summary>
  /// <threadsafety>Instance members are safe for multithreaded operations. Static members are thread-safe.</threadsafety>
  public static class ColorMatrixExtensions
  {
    #region Public Methods

    /// <summary>
    /// Applies the specified color matrix to the given image.
    /// </summary>
    /// <param name="matrix">The matrix to apply.</param>
    /// <param name="source">The source image.</param>
    /// <returns>A <see cref="Bitmap"/> with the results of the color matrix applied.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="source"/> is <see langword="null"/>.</exception>
    public static Bitmap Apply(this ColorMatrix matrix, Image source)
    {
      if (source == null)
      {
        throw new ArgumentNullException("source");
      }

      // The result always has the source's size, in the Bitmap constructor's default pixel format.
      // The caller owns it and must dispose it. The source is not altered.
      Bitmap retVal = new Bitmap(source.Width, source.Height);

      using (Graphics g = Graphics.FromImage(retVal))
      {
        using (ImageAttributes attributes = new ImageAttributes())
        {
          attributes.SetColorMatrix(matrix);
          // The draw uses pixel units at the same size, so the only change made is the colour
          // matrix. The Graphics and ImageAttributes are released before the bitmap is returned.
          g.DrawImage(source, new Rectangle(0, 0, source.Width, source.Height), 0, 0, source.Width, source.Height, GraphicsUnit.Pixel, attributes);
        }
      }

      return retVal;
    }

    #endregion
  }
}
