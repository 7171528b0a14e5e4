/*
 * Dithering settings shared by the colour-depth tokens. By default they use Floyd-Steinberg
 * dithering, identified by its type's assembly-qualified name, and error-diffusion reduction. The
 * copy constructor runs the default constructor first and then overwrites both values from the
 * source.
 */
using Cyotek.Drawing.Imaging.ColorReduction;

namespace Cyotek.Drawing.Imaging.Effects
{
  public abstract class DecreaseColorDepthConfigToken : EffectConfigToken
  {
    #region Constructors

    protected DecreaseColorDepthConfigToken()
    {
      // The dithering type is stored as its assembly-qualified name string rather than as a Type.
      this.DitheringTypeName = typeof(FloydSteinbergDithering).AssemblyQualifiedName;
      this.ReductionMethod = ReductionMethod.ErrorDiffusion;
    }

    protected DecreaseColorDepthConfigToken(DecreaseColorDepthConfigToken copyFrom) : this()
    {
      this.DitheringTypeName = copyFrom.DitheringTypeName;
      this.ReductionMethod = copyFrom.ReductionMethod;
    }

    #endregion

    #region Public Properties

    public string DitheringTypeName { get; set; }

    public ReductionMethod ReductionMethod { get; set; }

    #endregion
  }
}
