using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Represents the different areas a docking window can be contained in.
  /// </summary>
  [Flags]
  public enum DockArea
  {
    /// <summary>
    /// None.
    /// </summary>
    None = 0,
    /// <summary>
    /// The window floats.
    /// </summary>
    Float = 1 << 0,
    /// <summary>
    /// Contained in a window on the left of the main client area.
    /// </summary>
    Left = 1 << 1,
    /// <summary>
    /// Contained in a window on the right of the main client area.
    /// </summary>
    Right = 1 << 2,
    /// <summary>
    /// Contaied in a window on the top of the main client area.
    /// </summary>
    Top = 1 << 3,
    /// <summary>
    /// Contained in a window on the bottom of the main client area.
    /// </summary>
    Bottom = 1 << 4,
    /// <summary>
    /// Contained in the main client area, either as a document window or tool window.
    /// </summary>
    Document = 1 << 5,
    /// <summary>
    /// A convenient flag representing all areas.
    /// </summary>
    All = Float | Left | Right | Top | Bottom | Document,
    /// <summary>
    /// Contained in a window on any side of the main client area.
    /// </summary>
    ToolWindow = Float | Left | Right | Top | Bottom,
  }
}
