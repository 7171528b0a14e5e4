namespace Cyotek.Slicr
{
  /// <summary>
  /// Specifies how auto slicing is performed
  /// </summary>
  public enum AutoSliceMode
  {
    /// <summary>
    /// No auto slicing
    /// </summary>
    None,

    /// <summary>
    /// Image is sliced based on a fixed grid specified by <see cref="SlicerImage.SliceSize"/>
    /// </summary>
    Fixed,

    /// <summary>
    /// Image is analzed for pixel data to determine slice boundaries
    /// </summary>
    Grid
  }
}
