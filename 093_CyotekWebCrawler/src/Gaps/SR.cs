namespace Cyotek.Web.Crawler.Diagnostics
{
  /// <summary>
  /// Messages of the quality value parser.
  /// </summary>
  internal static class SR
  {
    #region Constants

    public const string QualityInvalidFormat = "The quality value is not in a valid format.";

    public const string QualityMultiValueString = "Only a single quality value can be parsed.";

    #endregion
  }
}
