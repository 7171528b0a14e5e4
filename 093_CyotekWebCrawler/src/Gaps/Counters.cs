namespace Cyotek
{
  /// <summary>
  /// Names of the analytics counters the crawler keeps.
  /// </summary>
  internal static class Counters
  {
    #region Constants

    public const string Requests = "Network_HttpRequests";

    #endregion
  }
}
