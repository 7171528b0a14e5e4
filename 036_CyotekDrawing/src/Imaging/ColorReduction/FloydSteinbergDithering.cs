/*
 * Supplies the Floyd–Steinberg matrix to the error-diffusion base: with divisor 16, a pixel's
 * error is split 7/16 to the right and 3/16, 5/16 and 1/16 across the row below.
 */
using System.ComponentModel;

namespace Cyotek.Drawing.Imaging.ColorReduction
{
  [Description("Floyd-Steinberg")]
  public sealed class FloydSteinbergDithering : ErrorDiffusionDithering
  {
    #region Constructors

    public FloydSteinbergDithering()
      : base(new byte[,]
             {
               { 0, 0, 7 },
               { 3, 5, 1 }
             }, 16)
    {
    }

    #endregion
  }
}
