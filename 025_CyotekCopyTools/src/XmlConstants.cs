/*
 * Holds the XML attribute names under which schedule settings are written and read back. Writer
 * and reader must use the same constant, and changing a value stops files saved under the old name
 * from being read.
 */
namespace Cyotek.CopyTools
{
  /// <summary>
  /// Attribute names of the persisted schedule.
  /// </summary>
  internal static class XmlConstants
  {
    #region Constants

    public const string ForceManualAttribute = "forceManual";

    public const string FrequencyAttribute = "frequency";

    public const string IntervalAttribute = "interval";

    public const string OnlineAttribute = "online";

    public const string RunAfterAttribute = "runAfter";

    public const string RunAtShutDownAttribute = "runAtShutDown";

    public const string RunAtStartupAttribute = "runAtStartup";

    public const string RunOnlyIfNoErrorsAttribute = "runOnlyIfNoErrors";

    #endregion
  }
}
