/*
 * Fixed names, messages and identifiers used by the Windows Forms layer. Strings holds setting
 * names of the options pages plus user-facing texts; Constants, IDS, CommandConstants and
 * CommandIDs hold command, window, menu and item names and type ids. ApplicationTypes holds the
 * option category Guids, and Settings passes two consent flags through to the running
 * application's settings.
 */
using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Names the 013 code reads from the missing string classes: setting names of the options
  /// pages (matching the names the settings classes read), window names and message texts.
  /// </summary>
  internal static class Strings
  {
    #region Constants

    /// <summary>
    /// Texts with {0} or {1} are composite format strings; formatting one with fewer arguments than
    /// its placeholders throws FormatException.
    /// </summary>
    public const string ApplicationOpenDocument_CannotOpen = "The file cannot be opened.";

    public const string ApplicationOpenDocument_FileMissing = "The file '{0}' cannot be found.";

    /// <summary>
    /// The two property window names are separate constants with the same text, so either can
    /// change without the other.
    /// </summary>
    public const string Applications_PropertiesWindowDefaultName = "Properties";

    public const string Applications_PropertyWindowDefaultName = "Properties";

    public const string Binding_Uuknown = "No editor is available for the property '{0}'.";

    public const string Options_Documents_AutoSave = "AutoSave";

    public const string Options_Documents_AutoSaveInterval = "AutoSaveInterval";

    public const string Options_FontsAndColors_DefaultFixedFont = "FixedFont";

    public const string Options_FontsAndColors_DefaultFont = "WindowFont";

    public const string Options_General_GroupUser = "User";

    public const string Options_General_Miscellaneous = "Miscellaneous";

    public const string Options_General_MostRecentlyUsedListSize = "MaximumRecentItems";

    public const string Options_General_RecentlyUsedLocationListSize = "MaximumRecentFolders";

    public const string Options_General_RemoveMissingList = "RemoveMissingRecentItems";

    public const string Options_General_UserDocumentStyle = "DocumentStyle";

    public const string Options_General_UserTheme = "ColorTheme";

    public const string Options_General_UserTheme_TT = ""; // default value: no theme chosen, the default theme applies

    public const string Options_Internation_Language_Info = "A new language is used after the program is restarted.";

    public const string Options_Internation_Language_TT = ""; // default value: the system language

    public const string Options_International_Language = "Language";

    public const string Options_Startup_Action = "StartupAction";

    public const string Options_Updates_Check = "CheckForUpdates";

    public const string Options_Updates_CheckFrequency = "UpdateCheckFrequency";

    public const string Options_Updates_CheckFrequency_Daily = "Daily";

    public const string Options_Updates_CheckFrequency_Monthly = "Monthly";

    public const string Options_Updates_CheckFrequency_Weekly = "Weekly";

    public const string Options_Updates_IncludePreviewReleases = "CheckForPreReleaseVersions";

    public const string Options_WebBrowser_Action = "BrowserPreference";

    /// <summary>
    /// Needs two arguments, {0} first and {1} second.
    /// </summary>
    public const string PropertyNotControl = "The editor of the property '{0}' ({1}) is not a control.";

    #endregion
  }
}

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Command, window and element names and messages of the 013 code.
  /// </summary>
  internal static class Constants
  {
    #region Constants

    public const string ActivateDocumentPrefix = "ActivateDocument";

    public const string ActiveWindow_Output = "Output";

    public const string AutoHideActiveWindow = "AutoHideActiveWindow";

    public const string AutoHideAllCommand = "AutoHideAllWindows";

    public const string ButtonType = "Edit"; // window class of the native edit controls the edit commands drive

    public const string CommandId = "ToggleWindow";

    /// <summary>
    /// Type ids are kept as text so they can be const; the string overloads such as
    /// WindowCollection.Add(string) turn them into a Guid with new Guid(string).
    /// </summary>
    public const string DocumentStartPageTypeId = "c90738c8-9b94-4d28-821d-0d81974974fe";

    public const string ErrorCannotPerformAction = "The action cannot be performed on the active control.";

    public const string ErrorFileNotFound = "The file '{0}' cannot be found.";

    public const string ErrorNoControl = "There is no active control.";

    public const string ErrorNoPath = "The active window has no path.";

    /// <summary>
    /// Starts with a space so it can be appended directly after other text.
    /// </summary>
    public const string MachineTranslatedSuffix = " (machine translated)";

    public const string PropertiesWindowKey = "c90738b5-ce70-496d-959b-dd8fd98e44d7";

    /// <summary>
    /// Unlike the type ids, this one keeps its braces; new Guid(string) accepts both forms, but a
    /// plain string comparison with the bare form would not match.
    /// </summary>
    public const string StartPageDocumentName = "{64e12cc8-883a-4f01-a2a3-75938a1c43e9}";

    public const string ToolOutputTypeId = "c90738c1-d6c3-4474-9aba-3099ed844c11";

    /// <summary>
    /// An element name as text; XML names are case-sensitive, so it must match exactly.
    /// </summary>
    public const string XmlToolStripElement = "toolstrip";

    #endregion
  }

  internal static class IDS
  {
    #region Constants

    public const string EditPasteCommandName = "EditPaste";

    public const string EditSelectAllCommandName = "EditSelectAll";

    public const string HelpContentsCommandName = "HelpContents";

    #endregion
  }

  /// <summary>
  /// The context menus the menu manager registers for document tabs and tool windows.
  /// </summary>
  internal static class CommandConstants
  {
    #region Constants

    public const string MenuDocument = "documenttablist";

    public const string MenuWindow = "dockingmanager";

    #endregion
  }

  internal static class CommandIDs
  {
    #region Constants

    public const string OutputLogList = "outputLogList";

    public const string OutputLogsCombo = "outputLogsCombo";

    #endregion
  }

  internal static class LocalizedStrings
  {
    #region Constants

    public const string Output_Logs = "Show output from:";

    #endregion
  }

  internal static class ExceptionStrings
  {
    #region Constants

    /// <summary>
    /// The first argument goes inside the quotes and the second after the colon, so callers must
    /// pass them in that order.
    /// </summary>
    public const string ThemeCollection_FailedCreateType = "Failed to create the theme '{0}': {1}";

    #endregion
  }

  /// <summary>
  /// Identifiers of the standard option categories.
  /// </summary>
  internal static class ApplicationTypes
  {
    #region Fields

    /// <summary>
    /// Static readonly rather than const because a Guid cannot be a C# constant; each is parsed
    /// once, when the class is first used, and each value differs from the others.
    /// </summary>
    public static readonly Guid DocumentsOptionsCategoryId = new Guid("3b1f6f2e-6d0a-4c55-9b1e-2a6c1d7e0a01");

    public static readonly Guid EnvironmentOptionsCategoryId = new Guid("3b1f6f2e-6d0a-4c55-9b1e-2a6c1d7e0a02");

    public static readonly Guid FontsAndColorsOptionsCategoryId = new Guid("3b1f6f2e-6d0a-4c55-9b1e-2a6c1d7e0a03");

    public static readonly Guid GeneralOptionsCategoryId = new Guid("3b1f6f2e-6d0a-4c55-9b1e-2a6c1d7e0a04");

    public static readonly Guid InternationOptionsCategoryId = new Guid("3b1f6f2e-6d0a-4c55-9b1e-2a6c1d7e0a05");

    public static readonly Guid StartupOptionsCategoryId = new Guid("3b1f6f2e-6d0a-4c55-9b1e-2a6c1d7e0a06");

    public static readonly Guid UpdatesOptionsCategoryId = new Guid("3b1f6f2e-6d0a-4c55-9b1e-2a6c1d7e0a07");

    public static readonly Guid WebBrowserOptionsCategoryId = new Guid("3b1f6f2e-6d0a-4c55-9b1e-2a6c1d7e0a08");

    #endregion
  }

  /// <summary>
  /// The telemetry consent, kept in the settings of the running application.
  /// </summary>
  internal static class Settings
  {
    #region Properties

    /// <summary>
    /// Each get and set goes straight to Application.Current.Settings at that moment; nothing is
    /// cached here, so a change made elsewhere is seen at once.
    /// </summary>
    public static bool EnableCeip
    {
      get { return Application.Current.Settings.EnableCeip; }
      set { Application.Current.Settings.EnableCeip = value; }
    }

    public static bool HasCeipAgreementBeenShown
    {
      get { return Application.Current.Settings.HasCeipAgreementBeenShown; }
      set { Application.Current.Settings.HasCeipAgreementBeenShown = value; }
    }

    #endregion
  }
}
