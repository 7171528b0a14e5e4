namespace Cyotek.Drawing
{
  /// <summary>
  /// Defines the different methods used for reducing image based to indexed data
  /// </summary>
  public enum ReductionMethod
  {
    /// <summary>
    /// Nearest the colour
    /// </summary>
    NearestColor,

    /// <summary>
    /// The ordered dithered
    /// </summary>
    OrderedDither,

    /// <summary>
    /// The error diffusion
    /// </summary>
    ErrorDiffusion
  }
}
