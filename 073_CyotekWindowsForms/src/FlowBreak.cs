namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Defines any flow break specification on a control.
  /// </summary>
  public enum FlowBreak
  {
    /// <summary>The item will never break the line.</summary>
    Never,

    /// <summary>Automatic flow break. Depends on flow directions and Panel setting.</summary>
    Auto,

    /// <summary>Always flow break after this control</summary>
    Always,

    After = Always
  }
}
