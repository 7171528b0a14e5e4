/*
 * Class attribute naming the pixel format an effect wants. EffectProcessor reads it and converts
 * the source first when CanConvert allows.
 */
using System;

namespace Cyotek.Drawing.Imaging.Effects
{
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
  public sealed class PixelFormatHintAttribute : Attribute
  {
    #region Constructors

    public PixelFormatHintAttribute(ImagePixelFormat pixelFormat)
    {
      this.PixelFormat = pixelFormat;
    }

    #endregion

    #region Properties

    public ImagePixelFormat PixelFormat { get; }

    #endregion
  }
}
