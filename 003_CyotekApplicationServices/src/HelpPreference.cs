namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Specifies how help is displayed.
  /// </summary>
  public enum HelpPreference
  {
    /// <summary>
    /// No preference.
    /// </summary>
    None,
    /// <summary>
    /// Help is displayed in a help viewer.
    /// </summary>
    Viewer,
    /// <summary>
    /// Help is displayed in an external browser.
    /// </summary>
    ExternalBrowser,
    /// <summary>
    /// Help is displayed in an internal browser.
    /// </summary>
    InternalBrowser,
    // Members the callers of both framework generations use (same-meaning names share a value).
    HelpViewer = Viewer,
    OnlineHelp = ExternalBrowser,
    OnlineHelpThenLocal = InternalBrowser
  }
}
