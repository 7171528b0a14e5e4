/*
 * Constants for four view toggle commands, each kept as a triple: the command name, the menu text
 * with an & access key, and the tool tip.
 */
namespace Cyotek.Slicr.ApplicationServices.Properties
{
  /// <summary>
  /// Names, texts and tool tips of the Slicr view toggle commands.
  /// </summary>
  internal static class SlicrCommands
  {
    #region Constants

    public const string ShowConnections = "ShowConnections";

    /// <summary>
    /// Among these four menu texts the access keys are C, I, T and X, so no two toggles share a
    /// key.
    /// </summary>
    public const string ShowConnectionsName = "Show &Connections";

    public const string ShowConnectionsTip = "Show how the segments connect";

    public const string ShowImage = "ShowImage";

    public const string ShowImageName = "Show &Image";

    public const string ShowImageTip = "Show the source image";

    public const string ShowIntersections = "ShowIntersections";

    public const string ShowIntersectionsName = "Show In&tersections";

    public const string ShowIntersectionsTip = "Show the points where segments cross";

    public const string ShowSliceIndexes = "ShowSliceIndexes";

    public const string ShowSliceIndexesName = "Show Slice Inde&xes";

    public const string ShowSliceIndexesTip = "Show the index of each slice";

    #endregion
  }
}
