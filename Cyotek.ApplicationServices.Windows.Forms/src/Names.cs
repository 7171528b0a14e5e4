// Names, keys and texts the generation A shell reads (the classes are missing from the parts). They sit in the
// shell's own namespace so that they win over the same-named classes of Cyotek and Cyotek.ApplicationServices.
namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Command names handed to CommandBase. The edit, customer feedback and options commands take
  /// theirs from here, so changing a value changes the name those commands carry.
  /// </summary>
  internal static class CommandNames
  {
    #region Constants

    public const string AddinManager = "toolsAddinManager";

    public const string AlwaysOnTopToggle = "viewAlwaysOnTop";

    public const string ExternalToolsConfiguration = "toolsExternalToolsConfiguration";

    public const string HelpCustomerFeedbackOptions = "helpCustomerFeedbackOptions";

    public const string HelpWelcomeDialog = "helpWelcomeDialog";

    /// <summary>
    /// The five edit names pair with the ApplicationAction each Edit command passes. EditDelete,
    /// for instance, goes with ApplicationAction.Delete and the Delete key.
    /// </summary>
    public const string EditCopy = "editCopy";

    public const string EditCut = "editCut";

    public const string EditDelete = "editDelete";

    public const string EditPaste = "editPaste";

    public const string EditSelectAll = "editSelectAll";

    public const string ListViewEdit = "listViewEdit";

    /// <summary>
    /// ToolsOptionsCommand passes this name together with Constants.OptionDialogPanelKeySettings.
    /// </summary>
    public const string ToolsOptions = "toolsOptions";

    #endregion
  }

  /// <summary>
  /// The three CmdLineOption values are bare lower-case words with no switch character in them.
  /// </summary>
  internal static class Constants
  {
    #region Constants

    public const string CmdLineOptionNoFile = "nofile";

    public const string CmdLineOptionNoWelcome = "nowelcome";

    public const string CmdLineOptionSkipAddins = "skipaddins";

    public const string CommandIDMenuView = "View";

    public const string CommandIDToolbars = "Toolbars";

    /// <summary>
    /// MenuKeys.AddinManagerMenu is defined as this constant, so both change together.
    /// ImageKeys.Addins only has equal text and does not follow a change here.
    /// </summary>
    public const string OptionDialogPanelKeyDetailed = "Addins";

    /// <summary>
    /// The page key that ToolsOptionsCommand gives OptionsCommandBase next to its command name.
    /// </summary>
    public const string OptionDialogPanelKeySettings = "Settings";

    #endregion
  }

  /// <summary>
  /// The values ending in Group name groups, and the others name single settings, all in this one
  /// class.
  /// </summary>
  internal static class GeneralSettingNames
  {
    #region Constants

    public const string AutoOpenLastFile = "AutoOpenLastFile";

    public const string CheckForPreReleaseVersions = "CheckForPreReleaseVersions";

    public const string CheckForUpdates = "CheckForUpdates";

    /// <summary>
    /// The value is the short text EnableCeip, the same text as the AppSettings property that
    /// YouHelpUsDialog writes, not the constant's long name.
    /// </summary>
    public const string IsCustomerExperienceImprovementProgramEnabled = "EnableCeip";

    public const string Language = "Language";

    public const string MaximumMruEntries = "MaximumMruEntries";

    public const string MiscellaneousGroup = "Miscellaneous";

    public const string PlaySounds = "PlaySounds";

    public const string ProductFeedbackGroup = "ProductFeedback";

    public const string ShowSplashScreen = "ShowSplashScreen";

    public const string SoundsGroup = "Sounds";

    public const string StartupGroup = "Startup";

    /// <summary>
    /// The constant name and value differ, so code reading this constant gets TempPath.
    /// </summary>
    public const string TemporaryFilesFolder = "TempPath";

    #endregion
  }

  /// <summary>
  /// The SettingsPage keys each pair by name with a page of SettingsPageNames, for example
  /// SettingsPageGeneral with GeneralPage. The values differ, so one cannot stand in for the other.
  /// </summary>
  internal static class ImageKeys
  {
    #region Constants

    public const string Addins = "Addins";

    public const string ImageEditCommand = "Edit";

    public const string SettingsPageAppearance = "SettingsAppearance";

    public const string SettingsPageGeneral = "SettingsGeneral";

    public const string SettingsPageNotification = "SettingsNotification";

    public const string SettingsPageProductFeedback = "SettingsProductFeedback";

    #endregion
  }

  /// <summary>
  /// Translation keys of the external tools dialog.
  /// </summary>
  internal static class Localization
  {
    #region Constants

    /// <summary>
    /// Dotted values here are translation keys. Others, such as the token, placeholder and filter
    /// texts, hold plain text.
    /// </summary>
    public const string Generic_AddButtonText = "Generic.AddButtonText";

    public const string Generic_ArgumentsLabelText = "Generic.ArgumentsLabelText";

    public const string Generic_CancelButtonText = "Generic.CancelButtonText";

    public const string Generic_CommandLabelText = "Generic.CommandLabelText";

    public const string Generic_DeleteButtonText = "Generic.DeleteButtonText";

    public const string Generic_MoveDownButtonText = "Generic.MoveDownButtonText";

    public const string Generic_MoveUpButtonText = "Generic.MoveUpButtonText";

    /// <summary>
    /// Format with one placeholder: string.Format with 3 gives New Tool 3.
    /// </summary>
    public const string Generic_NewToolFormat = "New Tool {0}";

    public const string Generic_OKButtonText = "Generic.OKButtonText";

    public const string Generic_ToolsLabelText = "Generic.ToolsLabelText";

    public const string Tools_Arguments_CommandLinePlaceholder = "Command line argument";

    /// <summary>
    /// The token texts begin with a space and keep it. Tools_Arguments_Tokens_File and
    /// Tools_InitialDirectory_Tokens_Folder have none.
    /// </summary>
    public const string Tools_Arguments_Tokens_Directory = " directory";

    public const string Tools_Arguments_Tokens_File = "File";

    public const string Tools_Arguments_Tokens_FileExtension = " extension";

    public const string Tools_Arguments_Tokens_FileName = " name";

    public const string Tools_Arguments_Tokens_FileNameNoExtension = " name without extension";

    public const string Tools_Arguments_Tokens_Path = " path";

    public const string Tools_Caption = "Tools.Caption";

    /// <summary>
    /// File dialog filter in which description and pattern alternate between bars, and patterns
    /// within one entry are split by semicolons. This gives two entries: Programs with five
    /// patterns and All Files with one.
    /// </summary>
    public const string Tools_File_Filter_Executables = "Programs (*.exe;*.com;*.bat;*.cmd;*.sh)|*.exe;*.com;*.bat;*.cmd;*.sh|All Files (*.*)|*.*";

    public const string Tools_InitialDirectory_CommandLinePlaceholder = "Command line argument";

    public const string Tools_InitialDirectory_Tokens_Folder = "Folder";

    public const string Tools_InitialDirectory_Tokens_Path = " path";

    public const string Tools_InitialDirectoryLabelText = "Tools.InitialDirectoryLabelText";

    public const string Tools_MissingCommandMessage = "Tools.MissingCommandMessage";

    public const string Tools_MissingTitleMessage = "Tools.MissingTitleMessage";

    public const string Tools_PromptForArgumentsCheckBoxText = "Tools.PromptForArgumentsCheckBoxText";

    public const string Tools_TestButtonText = "Tools.TestButtonText";

    public const string Tools_TitleLabel = "Tools.TitleLabel";

    #endregion
  }

  /// <summary>
  /// Both values come from other constants and follow them. Being const, they need
  /// SettingsKey.DefaultAlwaysOnTop to stay a compile-time constant.
  /// </summary>
  internal static class MenuKeys
  {
    #region Constants

    public const string AddinManagerMenu = Constants.OptionDialogPanelKeyDetailed;

    public const string ViewAlwaysOnTop = SettingsKey.DefaultAlwaysOnTop;

    #endregion
  }

  /// <summary>
  /// A plain sentence without a {0} placeholder, unlike the format strings below.
  /// </summary>
  internal static class MessageBoxText
  {
    #region Constants

    public const string PleaseLetKnowFindingText = "If this problem persists, please let us know.";

    #endregion
  }

  /// <summary>
  /// Texts and images of the shell (013's Properties/Resources.Designer.cs is the generation B copy). Callers name
  /// it without its Properties namespace, which the Cyotek.ApplicationServices.Resources namespace would hide.
  /// </summary>
  internal static class Resources
  {
    #region Constants

    /// <summary>
    /// One placeholder: with Foo as {0} it reads Foo is already running.
    /// </summary>
    public const string ApplicationAlreadyRunningFormat = "{0} is already running.";

    public const string ID_AVAILABLE_UPDATE = "Version {0} is available";

    public const string ID_DOCUMENT_CONFIRMSAVE_TEMPLATE = "Do you want to save the changes to {0}?";

    public const string ID_ERROR_CREATEDIRECTORY = "Create Directory";

    public const string ID_ERROR_FILE_CREATED = "The viewer '{0}' failed to process the new file.";

    public const string ID_ERROR_FILE_OPENED = "The viewer '{0}' failed to process the opened file.";

    public const string ID_ERROR_GENERAL = "Error";

    public const string ID_ERROR_NEWFILE = "Failed to create a new file.";

    public const string ID_ERROR_NEWFILE_ACTION = "New File";

    public const string ID_ERROR_OPEN = "Failed to open the file.";

    public const string ID_ERROR_OPEN_ACTION = "Open File";

    public const string ID_ERROR_OPEN_FILENOTFOUND = "Cannot find the file '{0}'.";

    public const string ID_ERROR_PATH = "Failed to create the folder '{0}'.";

    public const string ID_ERROR_SAVE = "Failed to save the file.";

    public const string ID_ERROR_SAVE_ACTION = "Save File";

    /// <summary>
    /// Unlike the open and save pairs, here the _ACTION constant holds the {0} message and
    /// ID_ERROR_SETTINGS the one-word title.
    /// </summary>
    public const string ID_ERROR_SETTINGS = "Settings";

    public const string ID_ERROR_SETTINGS_ACTION = "The viewer '{0}' failed to apply the settings.";

    public const string ID_ERROR_VIEW = "View";

    public const string ID_ERROR_VIEW_BODY = "The view '{0}' cannot be activated.";

    public const string ID_ERROR_VIEW_FAILED_BODY = "Failed to activate the view '{0}'.";

    public const string ID_ERROR_VIEW_FAILED_MSG = "Activate View";

    public const string ID_ERROR_VIEW_MSG = "Cannot activate view";

    /// <summary>
    /// ID_FORM, ID_MENUSTRIP, ID_STATUSLABEL and ID_STATUSSTRIP hold identifier-like names rather
    /// than display text.
    /// </summary>
    public const string ID_FORM = "ApplicationForm";

    public const string ID_MENUSTRIP = "menuStrip";

    /// <summary>
    /// ID_NEWFILE and ID_NEWFILE_SHORT hold the same text, so either gives Untitled.
    /// </summary>
    public const string ID_NEWFILE = "Untitled";

    public const string ID_NEWFILE_SHORT = "Untitled";

    /// <summary>
    /// With a.txt as {0} this gives Opened a.txt. ID_SAVE_FORMAT works the same way with Saved.
    /// </summary>
    public const string ID_OPEN_FORMAT = "Opened {0}";

    public const string ID_OPTIONS_ADDINMANAGER = "Add-ins";

    public const string ID_SAVE_FORMAT = "Saved {0}";

    public const string ID_STATUSLABEL = "statusLabel";

    public const string ID_STATUSSTRIP = "statusStrip";

    public const string SESSION_ADDIN = "Addin";

    public const string SESSION_VIEWACTIVATED = "ViewActivated";

    public const string SESSION_VIEWER = "Viewer";

    public const string SettingsDialog_Registry_Error = "The settings could not be read from or written to the registry.";

    /// <summary>
    /// Passed with the add-in manager page, where generation A's settings categories take a help topic.
    /// </summary>
    public const string default_addin_16x = "addin-manager";

    #endregion
  }

  /// <summary>
  /// ProductFeedbackPage has the same text as GeneralSettingNames.ProductFeedbackGroup, but neither
  /// constant follows the other.
  /// </summary>
  internal static class SettingsPageNames
  {
    #region Constants

    public const string AppearancePage = "Appearance";

    public const string GeneralPage = "General";

    public const string NotificationsPage = "Notifications";

    public const string ProductFeedbackPage = "ProductFeedback";

    #endregion
  }

  /// <summary>
  /// Mixed values: the WelcomeDialog and Generic_Close values are dotted keys, and the rest are
  /// plain text or a key name.
  /// </summary>
  internal static class Strings
  {
    #region Constants

    public const string Generic_Close = "Generic.Close";

    public const string LoadExampleActionText = "Load Example";

    public const string PopupMenusIncrementingCountersKey = "PopupMenus";

    /// <summary>
    /// Plain parenthesised text, not a dotted key.
    /// </summary>
    public const string ThemesNotAvailableMenu = "(No themes available)";

    public const string WelcomeDialog_Forums = "WelcomeDialog.Forums";

    public const string WelcomeDialog_GetStarted = "WelcomeDialog.GetStarted";

    public const string WelcomeDialog_Help = "WelcomeDialog.Help";

    public const string WelcomeDialog_HelpContents = "WelcomeDialog.HelpContents";

    public const string WelcomeDialog_LoadSample_Button = "WelcomeDialog.LoadSample";

    public const string WelcomeDialog_ReportBugs = "WelcomeDialog.ReportBugs";

    public const string WelcomeDialog_RevisionHistory = "WelcomeDialog.RevisionHistory";

    public const string WelcomeDialog_Support = "WelcomeDialog.Support";

    public const string WelcomeDialog_Title = "WelcomeDialog.Title";

    public const string WelcomeDialog_WhatsNew = "WelcomeDialog.WhatsNew";

    #endregion
  }

  /// <summary>
  /// Translation keys of the commands and settings pages.
  /// </summary>
  internal static class TranslationIds
  {
    #region Constants

    /// <summary>
    /// Keys split by prefix, with Commands for command texts and Settings for settings page texts.
    /// Passed through TranslateRunTime, a key the language lacks comes back unchanged, so the
    /// dotted key itself becomes the text.
    /// </summary>
    public const string AddinManagerCommandText = "Commands.AddinManager";

    public const string AddinManagerDialogTitle = "Commands.AddinManagerDialogTitle";

    public const string AppearanceSettingsPage = "Settings.AppearancePage";

    public const string ExternalToolsConfigurationCommand = "Commands.ExternalToolsConfiguration";

    public const string GeneralCustomerExperienceImprovementProgram = "Settings.CustomerExperienceImprovementProgram";

    public const string GeneralSettingsPage = "Settings.GeneralPage";

    public const string LanguageGroupText = "Settings.LanguageGroup";

    public const string LanguageHintText = "Settings.LanguageHint";

    public const string LanguageText = "Settings.Language";

    public const string MiscellaneousMaximumMruEntries = "Settings.MaximumMruEntries";

    public const string MiscellaneousText = "Settings.Miscellaneous";

    public const string NotificationSettingsPage = "Settings.NotificationPage";

    public const string ProductFeedbackDescription = "Settings.ProductFeedbackDescription";

    public const string ProductFeedbackGroupText = "Settings.ProductFeedbackGroup";

    public const string ProductFeedbackPage = "Settings.ProductFeedbackPage";

    public const string ProductFeedbackPrivacyDescription = "Settings.ProductFeedbackPrivacy";

    public const string SoundsEnableSounds = "Settings.EnableSounds";

    public const string SoundsText = "Settings.Sounds";

    public const string StartupAutoOpenLastFile = "Settings.AutoOpenLastFile";

    public const string StartupCheckForPreReleaseVersions = "Settings.CheckForPreReleaseVersions";

    public const string StartupCheckForUpdatesStart = "Settings.CheckForUpdates";

    public const string StartupShowSplashScreen = "Settings.ShowSplashScreen";

    public const string StartupText = "Settings.Startup";

    public const string SystemDefault = "Settings.SystemDefault";

    public const string TemporaryFilesStoreTempFilesInCustomFolder = "Settings.TempFilesFolder";

    public const string TemporaryFilesText = "Settings.TemporaryFiles";

    public const string UpdatesText = "Settings.Updates";

    public const string WelcomeDialogText = "Commands.WelcomeDialog";

    #endregion
  }

  internal static class UiConstants
  {
    #region Constants

    /// <summary>
    /// A single space, so joining Save and All with it gives Save All.
    /// </summary>
    public const string MenuItemCaptionSeperator = " ";

    #endregion
  }

  internal static class UserExceptionStrings
  {
    #region Constants

    /// <summary>
    /// Message and title pairs in which the message takes the view name as {0}. With Map it reads
    /// The view 'Map' could not be created., under the title Load View.
    /// </summary>
    public const string CachingControlFailedMessage = "The view '{0}' could not be created.";

    public const string CachingControlFailedTitle = "Load View";

    public const string FailedToRefreshInterfaceMessage = "The view '{0}' could not be refreshed.";

    public const string FailedToRefreshInterfaceTitle = "Refresh View";

    #endregion
  }
}

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  /// <summary>
  /// Names of the standard commands the shell runs by name.
  /// </summary>
  internal static class Commands
  {
    #region Constants

    /// <summary>
    /// Carries an ampersand mnemonic: RemoveMnemonic turns it into Save, and EscapeMnemonic into
    /// &amp;&amp;Save, which shows the ampersand literally.
    /// </summary>
    public const string FileSave = "&Save";

    #endregion
  }
}
