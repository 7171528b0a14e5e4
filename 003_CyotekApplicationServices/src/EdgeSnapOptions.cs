using System;

namespace Cyotek.ApplicationServices
{

  /// <summary>
  /// Specifies options for edge snapping
  /// </summary>
  [Flags]
  public enum EdgeSnapOptions
  {
    /// <summary>
    /// No edge snapping 
    /// </summary>
    None = 0,
    /// <summary>
    /// Align to left edge.
    /// </summary>
    Left = 1 << 0,
    /// <summary>
    /// Align to right edge.
    /// </summary>
    Right = 1 << 1,
    /// <summary>
    /// Align horizontally.
    /// </summary>
    Horizontal = Left | Right
  }
}
