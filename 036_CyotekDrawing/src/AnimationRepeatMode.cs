/*
 * Repeat choices for an animation; IAnimation exposes this beside LoopCount.
 */
namespace Cyotek.Drawing
{
  public enum AnimationRepeatMode
  {
    None = 0,
    Counter = 1,
    Infinite = 2
  }
}
