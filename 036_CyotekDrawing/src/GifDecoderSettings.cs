/*
 * Combinable decoder option bits; None (zero) means no options are set.
 */
using System;

namespace Cyotek.Drawing
{
  [Flags]
  public enum GifDecoderSettings
  {
    None = 0,
    RaiseEvents = 1,
    FullFrames = 2,
    IgnoreTransparency = 4
  }
}
