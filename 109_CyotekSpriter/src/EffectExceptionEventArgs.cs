/*
 * Exception event data that also records the effect and the image being processed when the
 * exception occurred. The setters are protected, so outside code cannot change either value after
 * construction.
 */
using System;

namespace Cyotek.Spriter
{
  public class EffectExceptionEventArgs : ExceptionEventArgs
  {
    private Effect _effect;
    private SpriteImage _image;

    public EffectExceptionEventArgs(Exception exception, Effect effect, SpriteImage image)
      : base(exception)
    {
      this.Effect = effect;
      this.Image = image;
    }

    protected EffectExceptionEventArgs()
    {
    }

    public Effect Effect
    {
      get { return this._effect; }
      protected set { this._effect = value; }
    }

    public SpriteImage Image
    {
      get { return this._image; }
      protected set { this._image = value; }
    }
  }
}
