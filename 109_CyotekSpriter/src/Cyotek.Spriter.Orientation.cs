namespace Cyotek.Spriter
{
  /// <summary>
  /// Indicates whether a manager or processor is horizontal or vertical
  /// </summary>
  public enum Orientation
  {
    /// <summary>
    /// The object will be horizontal
    /// </summary>
    Horizontal = 0,

    /// <summary>
    /// The object will be vertical
    /// </summary>
    Vertical = 1
  }
}
