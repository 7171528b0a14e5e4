/*
 * Holds the client's texts as const strings: status bar and toolbar control names, context menu
 * names, dialog titles and messages, format strings for status and tray text, and a key and label
 * pair for each setting. Because they are const, each value is copied into the code that uses it
 * at compile time, so the literal is what counts at run time, not the constant's name. Several
 * constants share one value, and some names suggest placeholders their format string lacks, so
 * check the value before reusing one.
 */
namespace Cyotek.CopyTools.Client.Properties
{
  /// <summary>
  /// Texts and names of the client (the resource class is missing from the part).
  /// </summary>
  internal static class Resources
  {
    #region Constants

    /// <summary>
    /// These four values are control names, not display text, and they do not match their constant
    /// names: the index label holds a status item name, the last-error label a queue button name
    /// and the statistics label a progress button name.
    /// </summary>
    public const string Command_IndexLabel = "_statusBarItemStatus";

    public const string Command_LastErrorLabel = "_statusBarButtonQueue";

    /// <summary>
    /// Same "progress" value as MainForm_ProgressCommand and ProgressLabel.
    /// </summary>
    public const string Command_ProgressBarName = "progress";

    public const string Command_StatisticsLabel = "_statusBarButtonProgress";

    /// <summary>
    /// Same value as MainForm_SchedulerButton, so both constants give one control name.
    /// </summary>
    public const string Command_TasksLabel = "_statusBarButtonScheduler";

    /// <summary>
    /// Same "Standard" text as MainForm_ToolStripText.
    /// </summary>
    public const string Command_ToolbarName = "Standard";

    public const string Error_UpdateStartupState = "The program could not be registered to start with the computer.";

    public const string GlobalFiltersSettingsEditor_Global_Filters = "Global Filters";

    public const string GlobalFiltersSettingsEditor_Global_Filters_Description = "Filters applied to every profile.";

    public const string MainForm_CategoriesTabStripText = "Categories";

    public const string MainForm_CreateNewProfile_Create_Profile = "Create Profile";

    public const string MainForm_DisplayLog_Opening_log = "Opening log...";

    /// <summary>
    /// Ends with a space so it can go straight in front of a profile name: "Copy of " + "Backup"
    /// gives "Copy of Backup".
    /// </summary>
    public const string MainForm_DuplicateProfile_Copy_of__ = "Copy of ";

    public const string MainForm_DuplicateProfile_Duplicate_Profile = "Duplicate Profile";

    public const string MainForm_EditProfile_Edit_Profile = "Edit Profile";

    public const string MainForm_EnableOrDisableScheduler_Paused = "Paused";

    public const string MainForm_EnableOrDisableScheduler_Waiting_for_copy_operation_to_complete = "Waiting for the copy operation to complete";

    public const string MainForm_EnableOrDisableScheduler_Waiting_to_start = "Waiting to start";

    /// <summary>
    /// Matches the switch StartupManager writes into the Run value ("/autorun"); this constant has
    /// no leading slash.
    /// </summary>
    public const string MainForm_HandleCommandLine_autorun = "autorun";

    public const string MainForm_HandleCommandLine_disable = "disable";

    /// <summary>
    /// These three values equal CopyToolsMenuNames.ProfilesContextMenu, LogContextMenu and
    /// TrayIconContextMenu, so either set of constants yields the same menu name.
    /// </summary>
    public const string MainForm_InitializeView_CategoriesMenu = "categoriesContextMenu";

    public const string MainForm_InitializeView_JobsMenu = "jobsContextMenu";

    public const string MainForm_InitializeView_TrayMenu = "trayContextMenu";

    public const string MainForm_OnFormClosing_Confirm = "Exit";

    public const string MainForm_OnFormClosing_CopyToolsBusy = "A copy is running. Do you want to stop it and exit?";

    public const string MainForm_OnNewDriveDetected_Drive_added = "Drive added: ";

    public const string MainForm_OpenFileCore_The_file_is_not_a_valid_Copy_Tools_Profile_Set_project = "The file is not a valid CopyTools profile set.";

    /// <summary>
    /// {0} is the only placeholder, and it takes the profile.
    /// </summary>
    public const string MainForm_ProfileRunner_Exception_Copy_operation_failed_on_job__0 = "The copy operation failed on profile {0}.";

    public const string MainForm_ProfileRunner_Exception_Exception = "Copy Failed";

    public const string MainForm_ProfileRunner_Run_Failed_Text = "Profile {0} did not complete; see the log for details.";

    public const string MainForm_ProfileRunner_Run_Failed_Title = "Copy Failed";

    /// <summary>
    /// {0} is the count and {1} follows "profile" directly, so formatting 3 with "s" gives "3
    /// profiles", and 1 with an empty string gives "1 profile".
    /// </summary>
    public const string MainForm_ProfileSet_CollectionChanged_0_jobs = "{0} profile{1}";

    /// <summary>
    /// {1} takes one of the two words below, so "Backup" with the first word gives "Profile Backup
    /// is available".
    /// </summary>
    public const string MainForm_ProfilerRunner_ProfileAvailabilityStateChanged = "Profile {0} is {1}";

    public const string MainForm_ProfilerRunner_ProfileAvailabilityStateChanged_Available = "available";

    public const string MainForm_ProfilerRunner_ProfileAvailabilityStateChanged_Unavailable = "unavailable";

    public const string MainForm_ProgressCommand = "progress";

    public const string MainForm_SchedulerButton = "_statusBarButtonScheduler";

    /// <summary>
    /// This text and MainForm_StatusChanged_Copying__0__File__1__2__ are identical and use only {0}
    /// and {1}, although their names list a third argument; string.Format ignores extra arguments,
    /// so only the first two appear.
    /// </summary>
    public const string MainForm_StatusChanged_Copied__0___2__to__1__ = "Copying {0}: {1}%";

    public const string MainForm_StatusChanged_Copying__0_ = "Copying {0}";

    public const string MainForm_StatusChanged_Copying__0__File__1__2__ = "Copying {0}: {1}%";

    /// <summary>
    /// With {0} "Backup" and {1} 40 this gives "Cleaning up Backup: 40%".
    /// </summary>
    public const string MainForm_StatusChanged_Deleting_file____1__2__ = "Cleaning up {0}: {1}%";

    public const string MainForm_StatusChanged_Running_cleanup__0_ = "Running clean-up of {0}";

    public const string MainForm_Text = "CopyTools";

    public const string MainForm_ToolStripText = "Standard";

    public const string MainForm_UpdateTrayIcon_Busy = "Copying";

    public const string MainForm_UpdateTrayIcon_Errors = "Errors";

    public const string MainForm_UpdateTrayIcon_Suspended = "Suspended";

    public const string MainForm_UpdateTrayText_Working = "Working...";

    /// <summary>
    /// The leading space lets it be appended to other text, so "Working..." + this gives
    /// "Working... (Suspended)".
    /// </summary>
    public const string MainForm_UpdateTrayText__Suspended___ = " (Suspended)";

    /// <summary>
    /// {0} is a percentage, so 75 gives "75% complete".
    /// </summary>
    public const string ProfileRunner_InvokeStatusChanged_0 = "{0}% complete";

    /// <summary>
    /// A fragment, not a format string: placed after a number and before more text, 75 + this +
    /// "name" gives "75% - name".
    /// </summary>
    public const string ProfileRunner_InvokeStatusChanged__ = "% - ";

    public const string ProgressLabel = "progress";

    public const string SettingGroup_ExternalTools = "External Tools";

    public const string SettingGroup_FolderIcons = "Folder Icons";

    public const string SettingGroup_LogFile = "Log File";

    public const string SettingGroup_StartupShutdown = "Startup and Shutdown";

    public const string SettingGroup_StartupShutdown_Help = "What happens when the program starts and exits.";

    public const string SettingGroup_Statistics = "Statistics";

    /// <summary>
    /// Each setting has a _Name value, an identifier-style key, and a _Text value, its label, in
    /// which &amp; marks the next letter as the Windows Forms access key.
    /// </summary>
    public const string Setting_ClearLogAtStartup_Name = "ClearLogAtStartup";

    public const string Setting_ClearLogAtStartup_Text = "&Clear the log when the program starts";

    public const string Setting_CompareToolCommandLine_Name = "CompareToolCommandLine";

    public const string Setting_CompareToolCommandLine_Text = "&Compare tool:";

    public const string Setting_CopyColor_Name = "CopyColor";

    public const string Setting_CopyColor_Text = "C&opy colour:";

    /// <summary>
    /// Several keys differ from their constant names: this one is "ShowCopyFileNames", and
    /// ExitIfWindowClosed, LogMaxSize and WakeUpStartupDelay hold "ExitIfApplicationWindowClosed",
    /// "MaxLogSize" and "WakeUpDelay"; anything matching the literal key must use these values.
    /// </summary>
    public const string Setting_CopyFileNamesEnabled_Name = "ShowCopyFileNames";

    public const string Setting_CopyFileNamesEnabled_Text = "Show the &names of files being copied";

    public const string Setting_CopyProgressEnabled_Name = "ShowCopyProgress";

    public const string Setting_CopyProgressEnabled_Text = "Show copy &progress";

    public const string Setting_CopyProgressInWindowTitle_Name = "ShowCopyProgressInWindowTitle";

    public const string Setting_CopyProgressInWindowTitle_Text = "Show progress in the window &title";

    public const string Setting_DeleteColor_Name = "DeleteColor";

    public const string Setting_DeleteColor_Text = "&Delete colour:";

    public const string Setting_ExitIfWindowClosed_Name = "ExitIfApplicationWindowClosed";

    public const string Setting_ExitIfWindowClosed_Text = "E&xit when the window is closed";

    public const string Setting_LogMaxSize_Name = "MaxLogSize";

    /// <summary>
    /// The label gives the unit as kilobytes.
    /// </summary>
    public const string Setting_LogMaxSize_Text = "&Maximum log size (KB):";

    public const string Setting_LogPath_Name = "LogPath";

    public const string Setting_LogPath_Text = "Log &folder:";

    public const string Setting_PreventSystemSleep_Name = "PreventSystemSleep";

    public const string Setting_PreventSystemSleep_Text = "Prevent the computer from &sleeping while copying";

    public const string Setting_RunShutdownProfilesOnExit_Name = "RunShutdownProfilesOnExit";

    public const string Setting_RunShutdownProfilesOnExit_Text = "&Run shutdown profiles on exit";

    public const string Setting_ShowSplashScreen_Name = "ShowSplashScreen";

    public const string Setting_ShowSplashScreen_Text = "Show the &splash screen";

    public const string Setting_StartMinimized_Name = "StartMinimized";

    public const string Setting_StartMinimized_Text = "Start &minimized";

    public const string Setting_StartWithWindows_Name = "StartWithWindows";

    public const string Setting_StartWithWindows_Text = "Start &with the computer";

    public const string Setting_StartupDelay_Name = "StartupDelay";

    /// <summary>
    /// This delay and the wake-up delay are both labelled in seconds.
    /// </summary>
    public const string Setting_StartupDelay_Text = "Start-up &delay (seconds):";

    public const string Setting_TaskPriority_Name = "TaskPriority";

    public const string Setting_TaskPriority_Text = "Task &priority:";

    public const string Setting_UseShellIcons_Name = "UseShellIcons";

    public const string Setting_UseShellIcons_Text = "Use &shell icons";

    public const string Setting_WakeUpStartupDelay_Name = "WakeUpDelay";

    public const string Setting_WakeUpStartupDelay_Text = "&Wake-up delay (seconds):";

    /// <summary>
    /// Despite its name, this is display text and not a message identifier.
    /// </summary>
    public const string WM_QUERYENDSESSION_ = "Running the profiles set to run at shutdown";

    #endregion
  }
}
