/// <summary>
/// Provides a container that holds a start and an end value.
/// </summary>
internal struct Range
{
  #region Public Instance Fields

  /// <summary>
  /// The start value.
  /// </summary>
  public int Start;

  /// <summary>
  /// The end value.
  /// </summary>
  public int End;

  #endregion
}
