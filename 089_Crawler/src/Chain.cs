/// <summary>
/// Holds two Node references, Head and Tail, with no behavior of its own.
/// </summary>
internal sealed class Chain
{
  #region Public Instance Fields

  internal Node Head;

  internal Node Tail;

  #endregion
}
