/*
 * Bit flags for a frame image; Transparent is the only bit defined.
 */
using System;

namespace Cyotek.Drawing
{
  [Flags]
  public enum AnimationFrameImageFlags
  {
    None = 0,
    Transparent = 1
  }
}
