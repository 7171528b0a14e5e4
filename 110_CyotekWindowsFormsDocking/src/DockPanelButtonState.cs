namespace Cyotek.Windows.Forms.Docking
{
  /// <summary>
  /// State of a caption or strip button as handed to the renderer.
  /// </summary>
  internal enum DockPanelButtonState
  {
    Normal,

    Hot,

    Pressed,

    Disabled,

    Hidden
  }
}
