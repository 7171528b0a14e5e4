using System;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Defines the buttons available to a <see cref="TaskDialog"/>.
  /// </summary>
  [Flags]
  public enum TaskDialogButtons
  {
    /// <summary>
    /// No buttons will be shown.
    /// </summary>
    None = 0,
    /// <summary>
    /// Show the OK button.
    /// </summary>
    OK = 0x0001,
    /// <summary>
    /// Show the Cancel button.
    /// </summary>
    Cancel = 0x0008,
    /// <summary>
    /// Show the Yes button.
    /// </summary>
    Yes = 0x0002,
    /// <summary>
    /// Show the No button.
    /// </summary>
    No = 0x0004,
    /// <summary>
    /// Show the Retry button.
    /// </summary>
    Retry = 0x0010,
    /// <summary>
    /// Show the Close button.
    /// </summary>
    Close = 0x0020,

    // names the crawler UI (077) uses for these values
    Ok = OK
  }
}
