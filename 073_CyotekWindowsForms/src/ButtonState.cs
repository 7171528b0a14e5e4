namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Defines the states.
  /// </summary>
  public enum ButtonState
  {
    /// <summary>Normal state.</summary>
    Normal,
    /// <summary>The button is hot, i.e. the mouse is currently over it.</summary>
    Hot,
    /// <summary>The button is currently down and/or pressed</summary>
    Pressed,
    /// <summary>The button is currently disabled.</summary>
    Disabled
  }
}
