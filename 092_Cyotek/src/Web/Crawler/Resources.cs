namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Text used by the report definitions.
  /// </summary>
  internal static class Resources
  {
    #region Constants

    public const string Strings_ReportDefinition_FileDoesNotExistFormat = "The report file '{0}' does not exist.";

    #endregion
  }
}
