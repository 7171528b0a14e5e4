namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Defines options for the icon for a task dialog
  /// </summary>
  public enum TaskDialogIcon
  {
    /// <summary>
    /// No icon.
    /// </summary>
    None = 0,
    /// <summary>
    /// Information icon.
    /// </summary>
    Information = 65533,
    /// <summary>
    /// Warning icon.
    /// </summary>
    Warning = 65535,
    /// <summary>
    /// Stop icon.
    /// </summary>
    Stop = 65534,
    /// <summary>
    /// A security warning - yellow shield.
    /// </summary>
    SecurityWarning = 65530,
    /// <summary>
    /// A security error - red shield.
    /// </summary>
    SecurityError = 65529,
    /// <summary>
    /// A security success - green shield.
    /// </summary>
    SecuritySuccess = 65528,
    /// <summary>
    /// A standard Windows Vista and later shield - orange and blue.
    /// </summary>
    SecurityShield = 65532,
    /// <summary>
    /// A blue Windows Vista security shield.
    /// </summary>
    SecurityShieldBlue = 65531,
    /// <summary>
    /// A gray Windows Vista security shield.
    /// </summary>
    SecurityShieldGray = 65527
  }
}
