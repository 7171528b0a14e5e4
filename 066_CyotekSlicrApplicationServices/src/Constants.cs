namespace Cyotek.Slicr.ApplicationServices
{
  /// <summary>
  /// Command names of the Slicr commands and the image name built from a command name.
  /// </summary>
  internal static class Constants
  {
    #region Constants

    public const string HighlightSlicesCommandName = "HighlightSlices";

    public const string NudgeDownCommandName = "NudgeDown";

    public const string NudgeLeftCommandName = "NudgeLeft";

    public const string NudgeRightCommandName = "NudgeRight";

    public const string NudgeUpCommandName = "NudgeUp";

    public const string ShowPixelGridCommandName = "ShowPixelGrid";

    public const string ShowSliceNamesCommandName = "ShowSliceNames";

    public const string ToolDrawSegmentCommandName = "ToolDrawSegment";

    public const string ToolSelectSegmentCommandName = "ToolSelectSegment";

    // also the name of the project explorer view
    public const string ViewProjectExplorerCommandName = "projectexplorer";

    #endregion

    #region Methods

    public static string ResourceTemplateSmall(string name)
    {
      return name + "16.png";
    }

    #endregion
  }
}
