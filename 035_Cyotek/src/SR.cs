namespace Cyotek
{
  /// <summary>
  /// Argument messages of the pooling classes.
  /// </summary>
  internal static class SR
  {
    #region Constants

    public const string ArgumentOutofRange_NeedNonNegNumRequired = "Non-negative number required.";

    #endregion
  }
}
