using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Filter class that is used for convolution matrix image processing.
  /// </summary>
  public class Filter
  { 
    #region Data Members
        
    /// <summary>
    /// The kernel to work with in 2D array form
    /// </summary>
    public float[,] Kernel;

    /// <summary>
    /// The offset of the kernel.
    /// </summary>
    public float Offset;

    /// <summary>
    /// The weight of the kernel, this is calculated by <see cref="Normalize"/>.
    /// </summary>
    public float Weight;

    #endregion

    /// <summary>
    /// Calculates the weight of the kernel as the sum of its elements.
    /// </summary>
    public void Normalize()
    {
      // The result is the plain sum, so a kernel whose elements cancel out leaves Weight at 0. A
      // caller dividing by it then gets infinity or NaN under float arithmetic.
      Weight = 0;
      for (int i = 0; i <= Kernel.GetUpperBound(0); i++)
      {
        for (int j = 0; j <= Kernel.GetUpperBound(1); j++)
        {
          Weight += Kernel[i, j];
        }
      }
    }

    /// <summary>
    /// Adjusts the center element of the kernel so that the elements of the kernel sum to zero.
    /// </summary>
    public void ZeroKernel()
    {
      float tooSum = 0;
      for (int i = 0; i <= Kernel.GetUpperBound(0); i++)
      {
        for (int j = 0; j <= Kernel.GetUpperBound(1); j++)
        {
          tooSum += Kernel[i, j];
        }
      }

      // For odd dimensions such as 3x3, the upper bound is 2 and 2/2 = 1, the true centre. For
      // even dimensions such as 4x4, 3/2 = 1 is the upper-left of the middle four.
      int center = Kernel.GetUpperBound(0) / 2;
      int middle = Kernel.GetUpperBound(1) / 2;

      // Removes the centre's own value so the new centre equals minus the sum of the other
      // elements. Example: eight neighbours of -1 give a centre of 8.
      tooSum -= Kernel[center, middle];

      Kernel[center, middle] = -tooSum;
    }
  }
}
