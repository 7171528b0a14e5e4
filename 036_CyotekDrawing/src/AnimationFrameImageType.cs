/*
 * Kinds of animation frame image, with None as the zero default.
 */
namespace Cyotek.Drawing
{
  public enum AnimationFrameImageType
  {
    None = 0,
    Base = 1,
    Pre = 2,
    Post = 3
  }
}
