namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Defines the states available to a <see cref="SplitContainer"/>
  /// </summary>
  public enum SplitterState
  {
    /// <summary>The container is collapsed.</summary>
    Collapsed,
    /// <summary>The container is beginning to expand.</summary>
    Expanding,
    /// <summary>The container is expanded.</summary>
    Expanded,
    /// <summary>The container is beginning to collapse.</summary>
    Collapsing
  }
}
