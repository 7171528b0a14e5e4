namespace Cyotek
{
  /// <summary>
  /// Numeric values are fixed, so they can be stored or compared.
  /// </summary>
  public enum MatchingStrategy
  {
    /// <summary>Specifies the classic .NET strategy for determining what the next match should be (that is, the strategy is backtracking).</summary>
    Classic = 0,

    /// <summary>Specifies a finite state machine strategy for determining what the next match should be.</summary>
    FiniteStateMachine = 1
  }
}
