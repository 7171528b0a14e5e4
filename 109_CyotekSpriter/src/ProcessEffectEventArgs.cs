/*
 * Event data naming the effect, through the base class, together with the sprite image it applies
 * to. The protected constructor and setter let subclasses set the image later.
 */
namespace Cyotek.Spriter
{
  public class ProcessEffectEventArgs : EffectEventArgs
  {
    private SpriteImage image;

    #region Constructors

    public ProcessEffectEventArgs(Effect effect, SpriteImage image)
      : base(effect)
    {
      this.Image = image;
    }

    protected ProcessEffectEventArgs()
    {
    }

    #endregion Constructors

    #region Properties

    public SpriteImage Image
    {
      get { return image; }
      protected set { image = value; }
    }

    #endregion Properties
  }
}
