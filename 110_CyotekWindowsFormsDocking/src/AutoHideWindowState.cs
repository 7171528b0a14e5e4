namespace Cyotek.Windows.Forms.Docking
{
  /// <summary>
  /// Edge an auto-hide window slides out from.
  /// </summary>
  internal enum AutoHideWindowState
  {
    Left,

    Right,

    Top,

    Bottom
  }
}
