/*
 * Burkes diffusion: the current pixel is the third column, and the weights sum to the divisor, 32.
 */
using System.ComponentModel;

namespace Cyotek.Drawing.Imaging.ColorReduction
{
  [Description("Burkes")]
  public sealed class BurksDithering : ErrorDiffusionDithering
  {
    #region Constructors

    public BurksDithering()
      : base(new byte[,]
             {
               { 0, 0, 0, 8, 4 },
               { 2, 4, 8, 4, 2 }
             }, 32)
    {
    }

    #endregion
  }
}
