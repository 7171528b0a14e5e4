using System.Drawing;

namespace Cyotek.GifAnimator.Windows.Forms
{
  internal static class ImageCropExtensions
  {
    #region Static Methods

    /// <summary>
    /// Copies the part of the image inside the region (clipped to the image) into a new bitmap.
    /// </summary>
    public static Bitmap Crop(this Image image, Rectangle region)
    {
      Bitmap result;

      region.Intersect(new Rectangle(Point.Empty, image.Size));
      result = new Bitmap(region.Width, region.Height);

      using (Graphics g = Graphics.FromImage(result))
      {
        g.DrawImage(image, new Rectangle(Point.Empty, region.Size), region, GraphicsUnit.Pixel);
      }

      return result;
    }

    #endregion
  }
}
