namespace Cyotek.Slicr
{
  /// <summary>
  /// Specifies how leading zeros are handled
  /// </summary>
  public enum LeadingZeroStyle
  {
    /// <summary>
    /// File names are zero padded to a minimum length
    /// </summary>
    Auto,

    /// <summary>
    /// Zero padding is disabled
    /// </summary>
    Off
  }
}
