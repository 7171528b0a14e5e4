/*
 * Event data carrying one SpriteImage; the protected parameterless constructor lets derived
 * classes set Image themselves.
 */
namespace Cyotek.Spriter
{
  public class SpriteImageEventArgs : SpriterEventArgs
  {
    #region Properties

    public SpriteImage Image { get; protected set; }

    #endregion

    #region Constructors

    public SpriteImageEventArgs(SpriteImage image)
      : this()
    {
      this.Image = image;
    }

    protected SpriteImageEventArgs()
    {
    }

    #endregion
  }
}
