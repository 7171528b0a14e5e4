/*
 * Defines the layout choices for placing a watermark, plus a helper that measures a watermark file
 * after applying the same angle rule the effect uses.
 */
using System;
using System.Drawing;
using Cyotek.Drawing;
using Cyotek.Drawing.Imaging.Effects.Design;

namespace Cyotek.Drawing.Imaging.Effects
{
  public enum WatermarkLayout
  {
    None,
    Tile,
    Stretch,
    Zoom,
    Fit
  }

  internal static class WatermarkLayoutHelper
  {
    #region Methods

    public static Point GetLocation(WatermarkConfigToken config, Size imageSize, Size canvasSize)
    {
      return Point.Empty;
    }

    public static Size GetImageSize(string imageFileName, int angle)
    {
      Size result;

      try
      {
        using (Bitmap watermark = ImageFile.Load(imageFileName))
        {
          result = watermark.Size;
        }

        if (angle != 0)
        {
          result = result.Rotate(Math.Abs(360 - angle));
        }
      }
      catch
      {
        // Any exception while loading or rotating yields an empty size instead of propagating.
        result = Size.Empty;
      }

      return result;
    }

    #endregion Methods
  }
}
