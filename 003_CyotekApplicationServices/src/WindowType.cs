using System;

namespace Cyotek.ApplicationServices {
  /// <summary>
  /// Any is 0x3, ToolWindow | Document, so it matches both kinds.
  /// </summary>
  [Flags]
  public enum WindowType {
    None = 0,
    ToolWindow = 0x1,
    Document = 0x2,
    Any = 0x3,
    // Members the callers of both framework generations use (same-meaning names share a value).
    Tool = ToolWindow,
    Window = ToolWindow,
    All = Any,
    AnimationEditor = Document
  }
}
