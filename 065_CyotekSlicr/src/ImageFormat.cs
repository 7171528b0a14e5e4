/*
 * A thin static facade that maps between SliceImageFormat values and file names or extensions by
 * delegating to Cyotek.IO's FileFormat.
 */
using Cyotek.IO;

namespace Cyotek.Slicr
{
  public static class ImageFormat
  {
    #region Public Static Methods

    public static string GetExtension(SliceImageFormat format)
    {
      return FileFormat.GetExtension(format);
    }

    public static SliceImageFormat GetFormatFromFileName(string fileName)
    {
      // Passes SliceImageFormat.Default as the fallback format.
      return GetFormatFromFileName(fileName, SliceImageFormat.Default);
    }

    public static SliceImageFormat GetFormatFromFileName(string fileName, SliceImageFormat defaultFormat)
    {
      return FileFormat.GetFormatFromFileName(fileName, defaultFormat);
    }

    #endregion
  }
}
