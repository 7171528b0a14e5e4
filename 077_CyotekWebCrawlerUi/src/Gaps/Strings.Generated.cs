// Texts of the crawler UI named by its callers (the string tables are not in the part): plain words from each name.

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>Texts named by the callers.</summary>
  internal static class WebCrawlerCrawlerStrings
  {
    #region Constants

    /// <summary>
    /// Every value here is a const, so each reference uses this exact text; editing a value changes
    /// the caption or message at every place that names it.
    /// </summary>
    public const string DomainAliasesCommandDescription = "Domain aliases command description";

    public const string ErrorOpenSiteInBrowser = "Error open site in browser";

    /// <summary>
    /// A separate text from ErrorOpenSiteInBrowser despite the shared prefix; changing one leaves
    /// the other as it is.
    /// </summary>
    public const string ErrorOpenSiteInBrowserNoSite = "Error open site in browser no site";

    public const string OpenSiteInBrowserButtonText = "Open site in browser";

    public const string OpenSiteInBrowserTitle = "Open site in browser title";

    public const string OpenSiteInBrowserToolTip = "Open site in browser tool tip";

    public const string RulesDomainAliasStatistic = "Rules domain alias statistic";

    public const string RulesEditorCommandDescription = "Rules editor command description";

    public const string RulesEditorCommandText = "Rules editor command";

    public const string UriListCopyUrlCommandText = "Uri list copy url command";

    public const string UriListLinkPropertiesCommandText = "Uri list link properties command";

    public const string UriListOpenUrlCommandText = "Uri list open url command";

    /// <summary>
    /// Holds a {0} placeholder, so it has to go through string.Format or similar with at least one
    /// argument; used as plain text, it shows the braces.
    /// </summary>
    public const string UriNoLocalFileAvailableMessage = "Uri no local file available message {0}";

    public const string UriNodeAddRuleCommandText = "Uri node add rule command";

    public const string UriNodeEditLocalFileCommandText = "Uri node edit local file command";

    public const string UriNodeLinkMapCommandText = "Uri node link map command";

    public const string UriNodeLinkPropertiesCommandText = "Uri node link properties command";

    /// <summary>
    /// The same single {0} placeholder as UriNoLocalFileAvailableMessage; formatting it with no
    /// arguments makes string.Format throw FormatException.
    /// </summary>
    public const string UriNodeMatchLocalFileNotFoundMessage = "Uri node match local file not found message {0}";

    public const string UriNodeOpenLocalFileCommandText = "Uri node open local file command";

    public const string UriNodeOpenLocalFolderCommandText = "Uri node open local folder command";

    public const string UriOptionsAddRuleCommandText = "Uri options add rule command";

    public const string WebAuthenticationCommandDescription = "Web authentication command description";

    public const string WebAuthenticationTabHeader = "Web authentication tab header";

    #endregion
  }
}

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>Texts named by the callers.</summary>
  internal static class UiStrings
  {
    #region Constants

    /// <summary>
    /// All six constants of this class share the UserAgentEditor_ prefix before the underscore,
    /// which groups them under one editor.
    /// </summary>
    public const string UserAgentEditor_Heading = "User agent editor heading";

    public const string UserAgentEditor_LoadFailedInstruction = "User agent editor load failed instruction";

    public const string UserAgentEditor_LoadFailedTitle = "User agent editor load failed title";

    public const string UserAgentEditor_SaveFailedInstruction = "User agent editor save failed instruction";

    public const string UserAgentEditor_SaveFailedTitle = "User agent editor save failed title";

    public const string UserAgentEditor_Title = "User agent editor title";

    #endregion
  }
}

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>Texts named by the callers.</summary>
  internal static class CommandText
  {
    #region Constants

    public const string AddRuleCaption = "Add rule";

    /// <summary>
    /// One {0} placeholder: string.Format(ListView_FileNotFound, "a.txt") gives "List view file not
    /// found a.txt".
    /// </summary>
    public const string ListView_FileNotFound = "List view file not found {0}";

    /// <summary>
    /// Also one {0} placeholder, filled the same way as ListView_FileNotFound.
    /// </summary>
    public const string ListView_FilenameNotDetermined = "List view filename not determined {0}";

    public const string ListView_ShowInFileExplorer = "List view show in file explorer";

    public const string ViewLinkJoinsCaption = "View link joins";

    #endregion
  }
}

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>Texts named by the callers.</summary>
  internal static class OptionsDialogStrings
  {
    #region Constants

    public const string CommonNames = "Common names";

    public const string CommonNamesDescription = "Common names description";

    #endregion
  }
}

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>Texts named by the callers.</summary>
  internal static class CommonStrings
  {
    #region Constants

    /// <summary>
    /// Neither value holds an ampersand, so on a Windows Forms button they show no access-key
    /// underline.
    /// </summary>
    public const string Cancel = "Cancel";

    public const string Ok = "Ok";

    #endregion
  }
}

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>Texts named by the callers.</summary>
  internal static class ApplicationStrings
  {
    #region Constants

    /// <summary>
    /// These values have the shape of Windows Forms control names (camel case with a
    /// ToolStripMenuItem suffix) rather than display text, so they only serve when compared with a
    /// control's Name.
    /// </summary>
    public const string Menu_FileName = "fileToolStripMenuItem";

    public const string Menu_ToolsName = "toolsToolStripMenuItem";

    #endregion
  }
}

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>Texts named by the callers.</summary>
  internal static class HelpTopics
  {
    #region Constants

    /// <summary>
    /// Lowercase, hyphenated keys rather than display text; both share the configuration- prefix
    /// and neither holds a space.
    /// </summary>
    public const string Configuration_Cookies = "configuration-cookies";

    public const string Configuration_Forms = "configuration-forms";

    #endregion
  }
}

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>Texts named by the callers.</summary>
  internal static class Strings
  {
    #region Constants

    /// <summary>
    /// This Strings class and Cyotek.Web.Crawler.Ui.Resources.Strings share a simple name, so code
    /// that imports both namespaces must qualify which one it means.
    /// </summary>
    public const string AuthenticationCredentialsColumnHeader_Filter = "Authentication credentials column header filter";

    public const string AuthenticationCredentialsColumnHeader_Username = "Authentication credentials column header username";

    public const string CollectionEditor_Condition = "Collection editor condition";

    public const string CollectionEditor_Pattern = "Collection editor pattern";

    public const string CollectionEditor_Replacement = "Collection editor replacement";

    public const string ExportLinkMapToCsvCommand_Text = "Export link map to csv command";

    public const string ExportLinkMapsToCsvCommand_NoLinksMessage = "Export link maps to csv command no links message";

    public const string ExportLinkMapsToCsvCommand_Title = "Export link maps to csv command title";

    public const string ExternalLoginDialog_DebugCaption = "External login dialog debug";

    public const string ExternalLoginDialog_DebugHeading = "External login dialog debug heading";

    public const string ExternalLoginDialog_ErrorHeading = "External login dialog error heading";

    public const string ExternalLoginDialog_ExtractCookies = "External login dialog extract cookies";

    public const string ExternalLoginDialog_HelpText = "External login dialog help";

    public const string ExternalLoginDialog_HelpTitle = "External login dialog help title";

    public const string ExternalLoginDialog_NoCookiesFound = "External login dialog no cookies found";

    public const string ExternalLoginDialog_ShowHelpCheck = "External login dialog show help check";

    public const string Generic_EditFunction = "Generic edit function";

    public const string OpenSaveFolderCommand_Text = "Open save folder command";

    public const string Password = "Password";

    public const string SelectContentTypeButtonToolTip = "Select content type button tool tip";

    public const string SelectLocalFileToolTip = "Select local file tool tip";

    /// <summary>
    /// The ampersand makes F the access key when the text is shown on a Windows Forms label or
    /// button (Alt+F); a literal ampersand would need to be doubled as &amp;&amp;.
    /// </summary>
    public const string SettingsSaveFolderCommand_Text = "Save &folder:";

    public const string SettingsSaveFolderCommand_ToolTipText = "The folder the website is copied to";

    public const string ShowExcludedItemsCommand_Text = "Show excluded items command";

    public const string StringTransformEditor_Condition = "String transform editor condition";

    public const string StringTransformEditor_Conditions = "String transform editor conditions";

    public const string StringTransformEditor_Pattern = "String transform editor pattern";

    public const string StringTransformEditor_Replacement = "String transform editor replacement";

    public const string StringTransformEditor_Title = "String transform editor title";

    /// <summary>
    /// The Description, Text and ToolTip variants of this command are separate constants, so
    /// changing one does not change the others.
    /// </summary>
    public const string SystemOptionsCommand_CopySettingsEditorCommand_Description = "System options command copy settings editor command description";

    public const string SystemOptionsCommand_CopySettingsEditorCommand_Text = "System options command copy settings editor command";

    public const string SystemOptionsCommand_CopySettingsEditorCommand_ToolTip = "System options command copy settings editor command tool tip";

    public const string SystemOptionsCommand_InclusionExclusionSettingsEditorCommand_Text = "System options command inclusion exclusion settings editor command";

    public const string SystemOptionsCommand_InclusionExclusionSettingsEditorCommand_ToolTip = "System options command inclusion exclusion settings editor command tool tip";

    public const string Type = "Type";

    public const string UriListViewSizeCommand_Text = "Uri list view size command";

    public const string UriNodeAutoRuleCommand_Text = "Uri node auto rule command";

    public const string UserName = "User name";

    #endregion
  }
}

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>Image names of the command icons (embedded under Core.Images).</summary>
  internal static class Icons
  {
    #region Constants

    /// <summary>
    /// Each image name equals its constant's name, so nameof(Icons.Alias) and Icons.Alias give the
    /// same text.
    /// </summary>
    public const string Alias = "Alias";

    public const string Copy = "Copy";

    public const string Edit = "Edit";

    public const string File = "File";

    public const string Folder = "Folder";

    public const string Form = "Form";

    public const string Link = "Link";

    public const string OpenInBrowser = "OpenInBrowser";

    public const string Relationship = "Relationship";

    public const string WhiteList = "WhiteList";

    /// <summary>
    /// Its casing differs from the others, but it still equals its constant's name; a lookup by
    /// image name needs this exact spelling.
    /// </summary>
    public const string warning_sign_small = "warning_sign_small";

    #endregion
  }
}

namespace Cyotek.Web.Crawler.Ui.Resources
{
  /// <summary>Texts named by the callers.</summary>
  internal static class Resources
  {
    #region Constants

    /// <summary>
    /// This Resources class is a different class from Cyotek.Web.Crawler.Ui.Properties.Resources,
    /// which reads its texts from a resource manager at run time; these are fixed constants.
    /// </summary>
    public const string ListView_Copy = "List view copy";

    public const string ListView_Export = "List view export";

    public const string MessageBox_Title_CopyError = "Message box title copy error";

    public const string MessageBox_Title_ExportError = "Message box title export error";

    #endregion
  }
}

namespace Cyotek.Web.Crawler.Ui.Resources
{
  /// <summary>Texts named by the callers.</summary>
  internal static class Strings
  {
    #region Constants

    /// <summary>
    /// The only constant of this Strings class; its text is fixed English and is not looked up per
    /// culture.
    /// </summary>
    public const string SecurityDialog_DialogHeader = "Security dialog dialog header";

    #endregion
  }
}
