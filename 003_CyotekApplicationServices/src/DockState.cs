namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Specifies the docking state of a window.
  /// </summary>
  public enum DockState
  {
    /// <summary>
    /// The state is unknown.
    /// </summary>
    Unknown,
    /// <summary>
    /// The window floats.
    /// </summary>
    Floating,
    /// <summary>
    /// Docked to the top edge and automatically hidden.
    /// </summary>
    DockTopAutoHide,
    /// <summary>
    /// Docked to the left edge and automatically hidden.
    /// </summary>
    DockLeftAutoHide,
    /// <summary>
    /// Docked to the bottom edge and automatically hidden.
    /// </summary>
    DockBottomAutoHide,
    /// <summary>
    /// Docked to the right edge and automatically hidden.
    /// </summary>
    DockRightAutoHide,
    /// <summary>
    /// Contained in the document area.
    /// </summary>
    Document,
    /// <summary>
    /// Docked to the top edge.
    /// </summary>
    DockTop,
    /// <summary>
    /// Docked to the left edge.
    /// </summary>
    DockLeft,
    /// <summary>
    /// Docked to the bottom edge.
    /// </summary>
    DockBottom,
    /// <summary>
    /// Docked to the right edge.
    /// </summary>
    DockRight,
    /// <summary>
    /// The window is hidden.
    /// </summary>
    Hidden,
    // Members the callers of both framework generations use (same-meaning names share a value).
    Float = Floating
  }
}
