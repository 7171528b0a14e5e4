namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Defines the insertion mode used by <see cref="TabStrip"/>
  /// </summary>
  public enum InsertionMode
  {
    /// <summary>
    /// Disables all dragging.
    /// </summary>
    None,
    /// <summary>
    /// Insert before.
    /// </summary>
    Before,
    /// <summary>
    /// Insert after.
    /// </summary>
    After
  }
}
