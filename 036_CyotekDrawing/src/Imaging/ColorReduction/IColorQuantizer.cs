using System.Drawing;

namespace Cyotek.Drawing.Imaging.ColorReduction
{
  /// <summary>
  /// Defines the methods used to apply quantization to a given image or pixel set
  /// </summary>
  public interface IColorQuantizer
  {
    #region Methods

    /// <summary>
    /// Quantizes the colors in an array of ARGB colors.
    /// </summary>
    /// <param name="source">The source array of colors to quantize.</param>
    /// <param name="size">Size of the source image; specifying a size of <see cref="Size.Empty"/> will prevent the color quantizer from returning a transparent color</param>
    /// <returns>An image quantize result instance representing the result of the quantization</returns>
    ColorQuantizeResult Quantize(ArgbColor[] source, Size size);

    /// <summary>
    /// Quantizes the colors in an array of ARGB colors.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="size">Size of the source image; specifying a size of <see cref="Size.Empty"/> will prevent the color quantizer from returning a transparent color</param>
    /// <param name="colorDepth">How many bits to use to represent the color</param>
    /// <param name="maxColors">The maximum number of colors to return</param>
    /// <returns>
    /// An image quantize result instance representing the result of the quantization
    /// </returns>
    ColorQuantizeResult Quantize(ArgbColor[] source, Size size, ColorDepth colorDepth, int maxColors);

    /// <summary>
    /// Quantizes the specified bitmap.
    /// </summary>
    /// <param name="bitmap">The bitmap.</param>
    /// <param name="colorDepth">The color depth.</param>
    /// <param name="maxColors">The max colors.</param>
    /// <returns>An image quantize result instance representing the result of the quantization</returns>
    ColorQuantizeResult Quantize(Bitmap bitmap, ColorDepth colorDepth, int maxColors);

    /// <summary>
    /// Quantizes the specified image.
    /// </summary>
    /// <param name="bitmap">The source image.</param>
    /// <returns>An image quantize result instance representing the result of the quantization</returns>
    ColorQuantizeResult Quantize(Bitmap bitmap);

    #endregion
  }
}
