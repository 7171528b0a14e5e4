/*
 * Selects whether Line draws across its width or down its height.
 */
namespace Cyotek.Windows.Forms
{
  public enum LineOrientation
  {
    Horizontal,

    Vertical
  }
}
