/*
 * Display texts for the Slicr commands, template tools and list buttons. An & marks the following
 * letter as the menu access key. Texts containing {0} are format strings that expect one argument;
 * for example, RemoveTemplate_MessageText formatted with "Header" gives "Are you sure you want to
 * remove the template 'Header'?".
 */
namespace Cyotek.Slicr.ApplicationServices
{
  /// <summary>
  /// Texts of the Slicr commands and controls.
  /// </summary>
  internal static class Strings
  {
    #region Constants

    public const string Caption_Template = "Template";

    /// <summary>
    /// Also a one-argument format string; it must go through string.Format before it is shown.
    /// </summary>
    public const string DescriptionArgs_Template = "Output of the template for '{0}':";

    public const string HighlightSlicesCommandText = "&Highlight Slices";

    public const string HighlightSlicesCommandToolTipText = "Highlight the slice under the mouse";

    public const string ManualTemplateRunner_Caption = "Run Template";

    public const string ManualTemplateRunner_Failed = "The template could not be run.";

    public const string NudgeDownCommandText = "Nudge &Down";

    public const string NudgeLeftCommandText = "Nudge &Left";

    public const string NudgeRightCommandText = "Nudge &Right";

    public const string NudgeUpCommandText = "Nudge &Up";

    public const string RemoveTemplate_Caption = "Remove Template";

    public const string RemoveTemplate_MessageText = "Are you sure you want to remove the template '{0}'?";

    /// <summary>
    /// The three button captions use distinct access keys, A, R and U, so they can share one panel.
    /// The Update entry's caption reads "R&amp;un".
    /// </summary>
    public const string SelectedItemsButtonText_Add = "&Add";

    public const string SelectedItemsButtonText_Remove = "&Remove";

    public const string SelectedItemsButtonText_Update = "R&un";

    public const string ShowPixelGridCommandText = "Show &Pixel Grid";

    public const string ShowPixelGridToolTipText = "Show a grid around each pixel when zoomed in";

    public const string ShowSliceNamesCommandText = "Show Slice &Names";

    public const string ShowSliceNamesCommandToolTipText = "Show the name of each slice";

    public const string TemplateListEditor_LabelText = "Templates of the project:";

    public const string ToolDrawSegmentCommandText = "&Draw Segment";

    public const string ToolDrawSegmentCommandToolTipText = "Draw a new segment";

    public const string ToolSelectSegmentCommandText = "&Select";

    public const string ToolSelectSegmentCommandToolTipText = "Select segments and slices";

    public const string ViewProjectExplorerCommandText = "Project &Explorer";

    #endregion
  }
}
