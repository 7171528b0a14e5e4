using System;
using System.Drawing;
using System.Drawing.Imaging;
using Cyotek.Drawing.Imaging;

namespace Cyotek.Drawing
{
  public static class ImageSaveExtensions
  {
    #region Static Methods

    /// <summary>
    /// Saves the image in the format given by the file name's extension.
    /// </summary>
    public static void SaveAs(this Image image, string fileName)
    {
      ImageFile.Save(image, fileName);
    }

    /// <summary>
    /// Saves the image with the encoder of the format; <see cref="DefaultImageFormat.Default"/> uses the file name's extension.
    /// </summary>
    public static void SaveAs(this Image image, string fileName, DefaultImageFormat format)
    {
      Guid encoderId;

      encoderId = typeof(DefaultImageFormat).GetField(format.ToString()).GetAttributeValue<EncoderGuidAttribute, Guid>(attribute => attribute.EncoderId);

      if (encoderId == Guid.Empty)
      {
        ImageFile.Save(image, fileName);
      }
      else
      {
        image.Save(fileName, new ImageFormat(encoderId));
      }
    }

    #endregion
  }
}
