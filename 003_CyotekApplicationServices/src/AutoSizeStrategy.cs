namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Specifies an auto-sizing strategy
  /// </summary>
  public enum AutoSizeStrategy
  {
    /// <summary>
    /// Nothing.
    /// </summary>
    None,
    /// <summary>
    /// The window will attempt to expand it's width to the size of the shortest
    /// content.
    /// </summary>
    ExpandWidth,
    /// <summary>
    /// The window will attempt to expand it's height to the size of the shortest
    /// content
    /// </summary>
    ExpandHeight,
    /// <summary>
    /// The window will use 20% of the available width
    /// </summary>
    FixedWidth20Percent,
    /// <summary>
    /// The window will use 25% of the available width
    /// </summary>
    FixedWidth25Percent,
    /// <summary>
    /// The window will use 40% of the available width
    /// </summary>
    FixedWidth40Percent,
    /// <summary>
    /// The window will use 50% of the available width
    /// </summary>
    FixedWidth50Percent,
    /// <summary>
    /// The window will use 60% of the available width
    /// </summary>
    FixedWidth60Percent,
    /// <summary>
    /// The window will use 75% of the available width
    /// </summary>
    FixedWidth75Percent,
    /// <summary>
    /// The window will use 80% of the available width
    /// </summary>
    FixedWidth80Percent,
    /// <summary>
    /// The window will use 100% of the available width
    /// </summary>
    FixedWidth100Percent,
    // Members the callers of both framework generations use (same-meaning names share a value).
    Fill,
    FillWidth,
    Growth,
    Shrink,
    Width,
    Height,
    Horizontal,
    Vertical,
    EntireCellColumn
  }
}
