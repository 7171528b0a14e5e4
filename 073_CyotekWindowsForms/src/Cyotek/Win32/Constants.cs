/*
 * Windows message IDs for vertical and horizontal mouse-wheel input.
 */
namespace Cyotek.Win32
{
  internal static class Constants
  {
    #region Constants

    public const int WM_MOUSEHWHEEL = 0x020E;

    public const int WM_MOUSEWHEEL = 0x020A;

    #endregion Constants
  }
}
