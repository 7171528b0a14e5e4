using System.ComponentModel;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Specifies how documents are presented.
  /// </summary>
  public enum DocumentStyle
  {
    /// <summary>
    /// Documents are displayed as tabs.
    /// </summary>
    [Description("Tabbed MDI")]
    DockingMdi,
    /// <summary>
    /// Documents are displayed as docking windows.
    /// </summary>
    [Browsable(false)]
    DockingWindow,
    /// <summary>
    /// A single document is displayed.
    /// </summary>
    [Browsable(false)]
    DockingSdi,
    /// <summary>
    /// Documents are displayed as standard MDI child windows.
    /// </summary>
    [Description("MDI")]
    SystemMdi,
    // Members the callers of both framework generations use (same-meaning names share a value).
    [Browsable(false)] None,
    Documents = DockingMdi,
    Mdi = SystemMdi,
    MdiDocument = SystemMdi
  }
}
