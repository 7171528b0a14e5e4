/*
 * Base for colour-depth reduction effects, marked configurable. It turns a settings token into the
 * dithering object to use, or null for none.
 */
using Cyotek.Drawing.Imaging.ColorReduction;
using System;

namespace Cyotek.Drawing.Imaging.Effects
{
  public abstract class ColorReductionEffect : Effect
  {
    #region Constructors

    protected ColorReductionEffect(string displayName)
      : base(displayName, EffectFlags.Configurable)
    {
    }

    #endregion Constructors

    #region Protected Methods

    protected IErrorDiffusion GetDithering(DecreaseColorDepthConfigToken properties)
    {
      switch (properties.ReductionMethod)
      {
        case ReductionMethod.ErrorDiffusion:
          // The type name is resolved with Type.GetType, so it must be in a form that call can
          // find, such as an assembly-qualified name. An empty name means no dithering.
          return string.IsNullOrEmpty(properties.DitheringTypeName) ? null : (IErrorDiffusion)Activator.CreateInstance(Type.GetType(properties.DitheringTypeName));

        case ReductionMethod.OrderedDither:
          return new Bayer8();

        default:
          return null;
      }
    }

    #endregion Protected Methods
  }
}
