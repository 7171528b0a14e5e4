namespace Cyotek.Slicr
{
  /// <summary>
  /// Specifies how automatic slice boundaries are detected
  /// </summary>
  public enum AutoSliceBoxMode
  {
    /// <summary>
    /// No automatic detection is performed
    /// </summary>
    None,

    /// <summary>
    /// Find boundaries by analyzing edges
    /// </summary>
    Edge,

    /// <summary>
    /// Find boundaries by analyzing inside the bounds of the slice area
    /// </summary>
    Box
  }
}
