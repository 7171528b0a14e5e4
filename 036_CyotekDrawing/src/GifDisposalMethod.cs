/*
 * Byte-backed disposal choices for a GIF frame, numbered 0 to 3.
 */
namespace Cyotek.Drawing
{
  public enum GifDisposalMethod : byte
  {
    Undefined = 0,
    Leave = 1,
    RestoreBackground = 2,
    RestorePrevious = 3
  }
}
