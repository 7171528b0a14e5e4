namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Defines the available values for the return value of a <see cref="TaskDialog"/>.
  /// </summary>
  public enum TaskDialogResult
  {
    /// <summary>
    /// No button was selected.
    /// </summary>
    None = 0,
    /// <summary>
    /// User clicked OK.
    /// </summary>
    OK = 1,
    /// <summary>
    /// User clicked cancel.
    /// </summary>
    Cancel = 2,
    /// <summary>
    /// User clicked Yes.
    /// </summary>
    Yes = 3,
    /// <summary>
    /// User clicked No.
    /// </summary>
    No = 4,
    /// <summary>
    /// User clicked Retry.
    /// </summary>
    Retry = 5,
    /// <summary>
    /// User clicked Close.
    /// </summary>
    Close = 6
  }
}
