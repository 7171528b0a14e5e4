/*
 * Nine anchor positions, numbered row by row from top-left, with None as zero.
 */
namespace Cyotek.Drawing
{
  public enum AnchorEdge
  {
    None = 0,
    TopLeft = 1,
    Top = 2,
    TopRight = 3,
    Left = 4,
    Middle = 5,
    Right = 6,
    BottomLeft = 7,
    Bottom = 8,
    BottomRight = 9
  }
}
