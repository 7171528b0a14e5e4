namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Specifies the alignment of an object when it is dockeed inside a container such as DockingStyle.DockTop.
  /// </summary>
  /// <remarks>This flag mimics the standard <see cref="System.Windows.Forms.DockStyle"/>.</remarks>
  public enum DockAlignment
  {
    /// <summary>
    /// No alignment.
    /// </summary>
    None = 0,
    /// <summary>
    /// Align to the left edge.
    /// </summary>
    Left = 1,
    /// <summary>
    /// Align to the right edge.
    /// </summary>
    Right = 2,
    /// <summary>
    /// Align to the top edge.
    /// </summary>
    Top = 3,
    /// <summary>
    /// Align to the bottom edge.
    /// </summary>
    Bottom = 4,
    // Members the callers of both framework generations use (same-meaning names share a value).
    Unknown = None
  }
}
