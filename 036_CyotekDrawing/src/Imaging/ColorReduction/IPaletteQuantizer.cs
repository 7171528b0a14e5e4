using System.Drawing;

namespace Cyotek.Drawing.Imaging.ColorReduction
{
  /// <summary>
  /// Defines the methods used to generate color palettes for use in quantized images
  /// </summary>
  public interface IPaletteQuantizer
  {
    #region Methods

    /// <summary>
    /// Creates the color palette
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="size">Size of the source image; specifying a size of <see cref="Size.Empty"/> will prevent the color quantizer from returning a transparent color</param>
    /// <param name="colorDepth">The color depth.</param>
    /// <param name="maxColors">The maximum number of colors to return.</param>
    /// <returns>An array of colors representing the palette</returns>
    ArgbColor[] CreatePalette(ArgbColor[] source, Size size, ColorDepth colorDepth, int maxColors);

    #endregion
  }
}
