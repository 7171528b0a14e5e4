using System.Drawing.Imaging;

namespace Cyotek.Drawing.Imaging.Effects
{
  /// <summary>
  /// Defines the pixel formats that all available effects support.
  /// </summary>
  public enum ImagePixelFormat
  {
    /// <summary>
    /// The image has an unknown or undefined pixel format.
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// The pixel format is 32 bits per pixel, allocated as 8 bits per channel in the following order: alpha, red, green and blue.
    /// This matches the format used by <see cref="PixelFormat.Format32bppArgb" />.
    /// </summary>
    Format32bppArgb = PixelFormat.Format32bppArgb,

    /// <summary>
    /// The default pixel format for 8bpp indexed images. This matches that used by <see cref="PixelFormat.Format8bppIndexed"/>.
    /// </summary>
    Format8bppIndexed = PixelFormat.Format8bppIndexed,

    /// <summary>
    /// 32bpp data whose alpha is dropped (every pixel opaque).
    /// </summary>
    Format24bppRgb = PixelFormat.Format24bppRgb,

    Indexed = PixelFormat.Indexed,

    /// <summary>
    /// Hint: the effect takes any format as it is, so nothing is converted for it.
    /// </summary>
    All = -1
  }
}
