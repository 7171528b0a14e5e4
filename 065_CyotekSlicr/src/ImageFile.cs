using System.Drawing;
using System.Drawing.Imaging;
using Cyotek.Drawing;

namespace Cyotek.Slicr
{
  /// <summary>
  /// Loads and saves slice images through FreeImage; a SliceImageFormat is the FreeImage format plus one.
  /// </summary>
  internal static class ImageFile
  {
    #region Static Methods

    public static Bitmap Load(string fileName)
    {
      return FreeImage.FromFile(fileName);
    }

    public static void Save(Bitmap image, string fileName, SliceImageFormat format)
    {
      if (format == SliceImageFormat.Default)
      {
        FreeImage.Save(image, fileName);
      }
      else
      {
        FreeImage.Save(image, fileName, (FreeImageFileFormat)((int)format - 1));
      }
    }

    /// <summary>
    /// Saves as JPEG with the level as the encoder quality (0 to 100).
    /// </summary>
    public static void SaveAsJpeg(this Bitmap image, string fileName, int level)
    {
      using (EncoderParameters parameters = new EncoderParameters(1))
      {
        parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)level);

        image.Save(fileName, ImageCodecHelpers.GetImageCodec(System.Drawing.Imaging.ImageFormat.Jpeg), parameters);
      }
    }

    #endregion
  }
}
