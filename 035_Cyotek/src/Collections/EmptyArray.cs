namespace Cyotek.Collections
{
  /// <summary>
  /// A shared zero-length array per element type.
  /// </summary>
  public static class EmptyArray<T>
  {
    #region Static Fields

    public static readonly T[] Empty = new T[0];

    #endregion
  }
}
