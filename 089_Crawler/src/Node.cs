/// <summary>
/// A weighted node with left and right children.
/// </summary>
internal sealed class Node
{
  #region Public Instance Fields

  internal bool IsMarked;

  /// <summary>
  /// Unsigned 16-bit, so a weight ranges from 0 to 65535.
  /// </summary>
  internal ushort Weight;

  internal Node Left;

  internal Node Right;

  #endregion
}
