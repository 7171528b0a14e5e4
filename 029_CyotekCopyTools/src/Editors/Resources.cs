/*
 * Constant texts for the editors, such as copy-mode labels, help topic keys, summary formats, log
 * viewer messages and profile list headers, plus three 16-by-16 bitmaps.
 */
using System.Drawing;

namespace Cyotek.CopyTools.Editors
{
  /// <summary>
  /// Texts and images of the editors (the resource class is missing from the part).
  /// </summary>
  internal static class Resources
  {
    #region Constants

    /// <summary>
    /// The three append-source choices, shown as option labels.
    /// </summary>
    public const string ADVANCED_COPY_MODE_APPEND_SOURCE_ALWAYS = "Always";

    public const string ADVANCED_COPY_MODE_APPEND_SOURCE_IF_REQUIRED = "If required";

    public const string ADVANCED_COPY_MODE_APPEND_SOURCE_NEVER = "Never";

    public const string ADVANCED_COPY_MODE_EDITOR_DISPLAY_NAME = "Advanced";

    /// <summary>
    /// A help topic key, in the same upper-case form as the other topic keys.
    /// </summary>
    public const string ADVANCED_COPY_MODE_EDITOR_HELP_TOPIC = "PROFILES_ADVANCED";

    public const string ADVANCED_COPY_MODE_ERROR_ACTION_CANCEL = "Cancel";

    public const string ADVANCED_COPY_MODE_ERROR_ACTION_RETRY = "Retry";

    public const string ADVANCED_COPY_MODE_RETRY_ACTION_ASK = "Ask";

    public const string ADVANCED_COPY_MODE_RETRY_ACTION_CANCEL = "Cancel";

    public const string ADVANCED_COPY_MODE_RETRY_ACTION_RETRY = "Retry";

    /// <summary>
    /// Each summary format fills {0} with one value, giving one line of the advanced-settings
    /// summary.
    /// </summary>
    public const string ADVANCED_COPY_MODE_SUMMARY_FORMAT_EXCLUDE = "Excluded processes: {0}";

    public const string ADVANCED_COPY_MODE_SUMMARY_FORMAT_FLAGS = "Options: {0}";

    public const string ADVANCED_COPY_MODE_SUMMARY_FORMAT_RUN_AFTER = "Run after: {0}";

    public const string ADVANCED_COPY_MODE_SUMMARY_FORMAT_RUN_BEFORE = "Run before: {0}";

    public const string ADVANCED_COPY_MODE_SUMMARY_FORMAT_VOLUME = "Volume label: {0}";

    /// <summary>
    /// Ends with a line break, so the summary lines that follow start on a new line.
    /// </summary>
    public const string ADVANCED_COPY_MODE_SUMMARY_NOTE = "Advanced settings in use:\r\n";

    public const string DESTINATION_EDITOR_DISPLAY_NAME = "Destination";

    public const string DESTINATION_EDITOR_HELP_SUMMARY_TOPIC = "PROFILES_DESTINATION";

    public const string General_DefaultCategory = "General";

    public const string ListViewNoOperationsMessage = "There is nothing to copy.";

    public const string LogViewer_ErrorFormat = "Error: {0}";

    public const string LogViewer_FileLargerThan100MegaBytes = "The log file is larger than 100 MB and cannot be shown.";

    public const string LogViewer_HelpTopic = "LOG_VIEWER";

    public const string LogViewer_LargeFileTitle = "Log File Too Large";

    public const string LogViewer_LoadFailedMessage = "The log file could not be loaded.";

    public const string LogViewer_LoadFailedTitle = "Load Log";

    public const string LogViewer_LoadingStatus = "Loading log...";

    public const string LogViewer_NavigateNextWarning = "Next Error";

    public const string LogViewer_NavigatePreviousWarning = "Previous Error";

    public const string LogViewer_RefreshFailure_Message = "The log file could not be refreshed.";

    public const string LogViewer_RefreshFailure_Title = "Refresh Log";

    /// <summary>
    /// "Error: {0}" in LogViewer_ErrorFormat starts with this text, so lines written with that
    /// format contain it.
    /// </summary>
    public const string LogViewer_SearchforWarnings = "Error:";

    /// <summary>
    /// Two values separated by a space and followed by a tab.
    /// </summary>
    public const string LogViewer_Timestamp = "{0} {1}\t";

    public const string LogViewer_Title = "Log Viewer";

    public const string LogViewer_TitleFormat = "{0} - Log Viewer";

    public const string LogViewer_WarningCountLabelName = "warningCountLabel";

    /// <summary>
    /// {1} follows "error" directly, so with 1 and "" the text is "1 error", and with 3 and "s" it
    /// is "3 errors".
    /// </summary>
    public const string LogViewer_WarningsLabel = "{0} error{1}";

    public const string Menu_File_Name = "fileToolStripMenuItem";

    public const string MessageWindow_CantBrowseDestination = "The destination cannot be browsed.";

    public const string MessageWindow_CantBrowseSource = "The source cannot be browsed.";

    public const string MessageWindow_CantOpenLog = "The log file could not be opened.";

    public const string MessageWindow_LogNotConfigured = "No log file has been configured.";

    /// <summary>
    /// File-dialog filter with two choices: .log files and all files.
    /// </summary>
    public const string OpenDocumentDialog_ViewLogFileFilter = "Log Files (*.log)|*.log|All Files (*.*)|*.*";

    public const string OpenLogDialog_DefaultExtension = "log";

    public const string OpenLogDialog_Title = "Open Log";

    public const string ProfileActionBuilder_ErrorDialogTitle = "Preview";

    public const string ProfileActionBuilder_LoadError = "The actions of the profile could not be worked out.";

    public const string ProfileListView_AddDefaultColumns_Destination = "Destination";

    public const string ProfileListView_AddDefaultColumns_LastRun = "Last Run";

    public const string ProfileListView_AddDefaultColumns_Mode = "Mode";

    public const string ProfileListView_AddDefaultColumns_Name = "Name";

    /// <summary>
    /// The schedule column's header reads "Next Run".
    /// </summary>
    public const string ProfileListView_AddDefaultColumns_Schedule = "Next Run";

    public const string ProfileListView_AddDefaultColumns_Source = "Source";

    #endregion

    #region Static Properties

    /// <summary>
    /// Each read creates a new bitmap, so each caller gets its own instance.
    /// </summary>
    public static Bitmap ResourceBitmapOne => new Bitmap(16, 16);

    public static Bitmap ResourceBitmapThree => new Bitmap(16, 16);

    public static Bitmap ResourceBitmapTwo => new Bitmap(16, 16);

    #endregion

    #region Nested Types

    internal static class Strings
    {
      #region Constants

      /// <summary>
      /// Titles for the exclusion and inclusion filter editors.
      /// </summary>
      public const string Filters_ConfigureExclusionFilters = "Configure Exclusion Filters";

      public const string Filters_ConfigureInclusionFilters = "Configure Inclusion Filters";

      #endregion
    }

    #endregion
  }
}
