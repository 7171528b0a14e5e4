using System.ComponentModel;

namespace Cyotek.Drawing.Imaging.ColorReduction
{
  /// <summary>
  /// Ordered dithering with an 8x8 Bayer threshold map, applied to each pixel before it is reduced.
  /// </summary>
  [Description("Bayer 8x8 (ordered)")]
  public sealed class Bayer8 : IErrorDiffusion
  {
    #region Static Fields

    private static readonly byte[,] _matrix =
    {
      { 0, 32, 8, 40, 2, 34, 10, 42 },
      { 48, 16, 56, 24, 50, 18, 58, 26 },
      { 12, 44, 4, 36, 14, 46, 6, 38 },
      { 60, 28, 52, 20, 62, 30, 54, 22 },
      { 3, 35, 11, 43, 1, 33, 9, 41 },
      { 51, 19, 59, 27, 49, 17, 57, 25 },
      { 15, 47, 7, 39, 13, 45, 5, 37 },
      { 63, 31, 55, 23, 61, 29, 53, 21 }
    };

    #endregion

    #region Properties

    public bool Prescan => true;

    #endregion

    #region Methods

    public void Diffuse(ArgbColor[] data, ArgbColor original, ArgbColor transformed, int x, int y, int width, int height)
    {
      int threshold;

      // -32 to +31, a quarter of the channel range
      threshold = (_matrix[y % 8, x % 8] + 1) - 33;

      data[y * width + x] = ArgbColor.FromArgb(original.A, Clamp(original.R + threshold), Clamp(original.G + threshold), Clamp(original.B + threshold));
    }

    private static int Clamp(int value)
    {
      return value < 0 ? 0 : value > 255 ? 255 : value;
    }

    #endregion
  }
}
