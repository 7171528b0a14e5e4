namespace Cyotek.Slicr
{
  /// <summary>
  /// Specifies the orientation of a segment
  /// </summary>
  public enum SegmentOrientation
  {
    /// <summary>Horizontal</summary>
    Horizontal,

    /// <summary>Vertical</summary>
    Vertical,

    /// <summary>Both</summary>
    Both,

    /// <summary>No orientation (commands: any orientation)</summary>
    None
  }
}
