using System.ComponentModel;

namespace Cyotek.ApplicationServices {
  /// <summary>
  /// Sequential values, one action only; the Description text can serve as display labels.
  /// </summary>
  public enum StartupAction {
    [Description("Show empty environment")]
    None = 0,
    [Description("Open home page")]
    DisplayHomePage = 0x0001,
    [Description("Show Start Page")]
    DisplayStartPage = 0x0002,
    [Description("Open last loaded project")]
    OpenLast = 0x0003,
    [Description("Show Open Project dialog box")]
    ShowOpenDialog = 0x0004,
    [Description("Show New Project dialog box")]
    ShowNewDialog = 0x0005,
    // Members the callers of both framework generations use (same-meaning names share a value).
    ReopenDocuments = 0x0006
  }
}
