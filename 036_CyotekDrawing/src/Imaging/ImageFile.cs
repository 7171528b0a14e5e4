using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Cyotek.Drawing.Imaging
{
  /// <summary>
  /// Loads and saves images through GDI+ without keeping the file open.
  /// </summary>
  public static class ImageFile
  {
    #region Static Methods

    public static bool IsValidImage(string fileName)
    {
      bool result;

      try
      {
        using (Stream stream = File.OpenRead(fileName))
        {
          using (Image.FromStream(stream, false, false))
          {
            result = true;
          }
        }
      }
      catch
      {
        result = false;
      }

      return result;
    }

    /// <summary>
    /// Loads the file into memory first, so the file is not locked while the bitmap lives (GDI+
    /// keeps reading from the stream it was created from).
    /// </summary>
    public static Bitmap Load(string fileName)
    {
      return new Bitmap(new MemoryStream(File.ReadAllBytes(fileName)));
    }

    /// <summary>
    /// Saves the image in the format given by the file name's extension (PNG when unknown).
    /// </summary>
    public static void Save(Image image, string fileName)
    {
      ImageFormat format;

      switch (FileFormat.GetFormatFromFileName(fileName, ImageFileFormat.Png))
      {
        case ImageFileFormat.Gif:
          format = ImageFormat.Gif;
          break;
        case ImageFileFormat.Bmp:
          format = ImageFormat.Bmp;
          break;
        case ImageFileFormat.Jpeg:
          format = ImageFormat.Jpeg;
          break;
        case ImageFileFormat.Tiff:
          format = ImageFormat.Tiff;
          break;
        default:
          format = ImageFormat.Png;
          break;
      }

      image.Save(fileName, format);
    }

    #endregion
  }
}
