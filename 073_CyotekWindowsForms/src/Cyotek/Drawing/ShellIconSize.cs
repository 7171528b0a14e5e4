namespace Cyotek.Drawing
{
  /// <summary>
  /// Defines the sizes of icons.
  /// </summary>
  public enum ShellIconSize
  {
    /// <summary>Large icon - typically 32x32 px.</summary>
    Large,
    /// <summary>Small icon - typically 16x16 px.</summary>
    Small
  }
}
