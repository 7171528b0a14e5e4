using System;

namespace Cyotek.Slicr
{
  /// <summary>
  /// Specifies whether this point is connected at a corner linking 2 segments.
  /// </summary>
  [Flags]
  public enum SegmentPointConnectionFlags
  {
    /// <summary> This point is not connected to a previous segment.</summary>
    None = 0,

    /// <summary>This point is connected to the bottom of the previous segment.</summary>
    Top = 1,              // 0×01

    /// <summary>This point is connected to the top of the previous segment.</summary>
    Bottom = 2,           // 0×02

    /// <summary>This point is connected to the right hand side of the previous segment.</summary>
    Left = 4,             // 0×04

    /// <summary>This point is connected to the left hand side of the previous segment.</summary>
    Right = 8             // 0×08
  }
}
