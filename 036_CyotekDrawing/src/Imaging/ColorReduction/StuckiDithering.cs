/*
 * Supplies the Stucki error-diffusion matrix, whose weights total 42, spreading each pixel's error
 * two pixels ahead and over two rows below.
 */
using System.ComponentModel;

namespace Cyotek.Drawing.Imaging.ColorReduction
{
  [Description("Stucki")]
  public sealed class StuckiDithering : ErrorDiffusionDithering
  {
    #region Constructors

    public StuckiDithering()
      : base(new byte[,]
             {
               { 0, 0, 0, 8, 4 },
               { 2, 4, 8, 4, 2 },
               { 1, 2, 4, 2, 1 }
             }, 42)
    {
    }

    #endregion
  }
}
