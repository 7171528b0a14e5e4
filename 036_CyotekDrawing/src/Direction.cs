/*
 * Four directions numbered clockwise from Up, with None as zero.
 */
namespace Cyotek.Drawing
{
  public enum Direction
  {
    None = 0,
    Up = 1,
    Right = 2,
    Down = 3,
    Left = 4
  }
}
