/*
 * Exposes named texts from the assembly's resource table as static properties. Each getter calls
 * Manager.GetString with a key identical to the property name and with resourceCulture, so every
 * read is a fresh lookup and nothing is cached here. When resourceCulture is null, ResourceManager
 * uses the thread's current UI culture, so a culture change takes effect on the next read.
 */
using System.Resources;

namespace Cyotek.Web.Crawler.Ui.Properties;

/// <summary>Texts of Resources.resx named by the callers.</summary>
internal partial class Resources
{
  /// <summary>
  /// When a key has no entry in any fallback culture, GetString returns null, so a misspelt key
  /// gives callers null rather than an exception.
  /// </summary>
  internal static string AdditionalHostsEditor_Host => Manager.GetString("AdditionalHostsEditor_Host", resourceCulture);

  internal static string AdditionalHostsEditor_Description => Manager.GetString("AdditionalHostsEditor_Description", resourceCulture);

  internal static string ColumnCaption_FormUri => Manager.GetString("ColumnCaption_FormUri", resourceCulture);

  internal static string CommandIcons => Manager.GetString("CommandIcons", resourceCulture);

  internal static string CommonMenu_ViewDetails_Text => Manager.GetString("CommonMenu_ViewDetails_Text", resourceCulture);

  /// <summary>
  /// If the filter text is assigned to FileDialog.Filter, it must follow the description|pattern
  /// pair format, or that setter throws ArgumentException.
  /// </summary>
  internal static string FileDialog_JarExtension => Manager.GetString("FileDialog_JarExtension", resourceCulture);

  internal static string FileDialog_RequestJarFilter => Manager.GetString("FileDialog_RequestJarFilter", resourceCulture);

  internal static string FileDialog_RequestJarTitle => Manager.GetString("FileDialog_RequestJarTitle", resourceCulture);

  internal static string GlobalCaption_Values => Manager.GetString("GlobalCaption_Values", resourceCulture);

  /// <summary>
  /// Upper-case keys such as HINT_ADD_URI must match exactly as written, since ResourceManager
  /// compares names case-sensitively unless IgnoreCase is set.
  /// </summary>
  internal static string HINT_ADD_URI => Manager.GetString("HINT_ADD_URI", resourceCulture);

  internal static string HINT_HEADER_VALUE => Manager.GetString("HINT_HEADER_VALUE", resourceCulture);

  internal static string Help_Cookies => Manager.GetString("Help_Cookies", resourceCulture);

  internal static string Help_Forms => Manager.GetString("Help_Forms", resourceCulture);

  /// <summary>
  /// Each read is a separate lookup: reading Localized_Button_Add twice calls GetString twice.
  /// </summary>
  internal static string Localized_Button_Add => Manager.GetString("Localized_Button_Add", resourceCulture);

  internal static string Localized_Button_Delete => Manager.GetString("Localized_Button_Delete", resourceCulture);

  internal static string Localized_Button_MoveDown => Manager.GetString("Localized_Button_MoveDown", resourceCulture);

  internal static string Localized_Button_MoveUp => Manager.GetString("Localized_Button_MoveUp", resourceCulture);

  internal static string QuickSetupEditor_ContextMenu_IncludeHostMenuItemText => Manager.GetString("QuickSetupEditor_ContextMenu_IncludeHostMenuItemText", resourceCulture);

  /// <summary>
  /// The double underscore is part of the key. Renaming the property alone keeps the lookup
  /// working, but editing only the string breaks it.
  /// </summary>
  internal static string RemoveMissingLinksDialog__caption => Manager.GetString("RemoveMissingLinksDialog__caption", resourceCulture);

  internal static string RemoveMissingLinksDialog__description => Manager.GetString("RemoveMissingLinksDialog__description", resourceCulture);

  internal static string RemoveMissingLinksDialog_cancel => Manager.GetString("RemoveMissingLinksDialog_cancel", resourceCulture);

  internal static string RemoveMissingLinksDialog_no_selection => Manager.GetString("RemoveMissingLinksDialog_no_selection", resourceCulture);

  internal static string RemoveMissingLinksDialog_remove => Manager.GetString("RemoveMissingLinksDialog_remove", resourceCulture);

  internal static string ScanpackEditorControl_ErrorsDetected => Manager.GetString("ScanpackEditorControl_ErrorsDetected", resourceCulture);

  internal static string ScanpackEditorControl_Validate => Manager.GetString("ScanpackEditorControl_Validate", resourceCulture);

  internal static string Settings_EmbeddedBrowserModeHint => Manager.GetString("Settings_EmbeddedBrowserModeHint", resourceCulture);

  internal static string Settings_EmbeddedBrowserSettings => Manager.GetString("Settings_EmbeddedBrowserSettings", resourceCulture);

  /// <summary>
  /// EmbeddedBrowserSettings and EmbeddedBrowsersSettings differ by one letter and are two separate
  /// entries, each with its own key.
  /// </summary>
  internal static string Settings_EmbeddedBrowsersSettings => Manager.GetString("Settings_EmbeddedBrowsersSettings", resourceCulture);

  internal static string Settings_MaximumNumberOfChildNodes => Manager.GetString("Settings_MaximumNumberOfChildNodes", resourceCulture);

  internal static string Settings_MissingPageItemColor => Manager.GetString("Settings_MissingPageItemColor", resourceCulture);

  internal static string Settings_NewPageItemColor => Manager.GetString("Settings_NewPageItemColor", resourceCulture);

  internal static string Settings_ShowFolderPaths => Manager.GetString("Settings_ShowFolderPaths", resourceCulture);

  internal static string Settings_ShowPageNames => Manager.GetString("Settings_ShowPageNames", resourceCulture);

  internal static string Settings_ShowPageTitles => Manager.GetString("Settings_ShowPageTitles", resourceCulture);

  internal static string Settings_ShowUrls => Manager.GetString("Settings_ShowUrls", resourceCulture);

  internal static string Settings_SitemapTreeviewLocationSettings => Manager.GetString("Settings_SitemapTreeviewLocationSettings", resourceCulture);

  internal static string Settings_UseShellIcons => Manager.GetString("Settings_UseShellIcons", resourceCulture);

  internal static string Settings_WebView2AutoClear => Manager.GetString("Settings_WebView2AutoClear", resourceCulture);

  internal static string Settings_WebView2Settings => Manager.GetString("Settings_WebView2Settings", resourceCulture);

  internal static string Settings_WebView2UserDataFolder => Manager.GetString("Settings_WebView2UserDataFolder", resourceCulture);

  internal static string Settings_WebView2Warning => Manager.GetString("Settings_WebView2Warning", resourceCulture);

  internal static string ShowLinkInfoCommand_NoProject => Manager.GetString("ShowLinkInfoCommand_NoProject", resourceCulture);

  internal static string ShowLinkInfoCommand_UriNotInMap => Manager.GetString("ShowLinkInfoCommand_UriNotInMap", resourceCulture);

  internal static string WebCrawlerUiHelpers_DialogTitle => Manager.GetString("WebCrawlerUiHelpers_DialogTitle", resourceCulture);

  internal static string WebCrawlerUiHelpers_EditFunction_LinkLabelClick => Manager.GetString("WebCrawlerUiHelpers_EditFunction_LinkLabelClick", resourceCulture);

  internal static string WebCrawlerUiHelpers_EditFunction_PermissionError => Manager.GetString("WebCrawlerUiHelpers_EditFunction_PermissionError", resourceCulture);

  /// <summary>
  /// Each further text needs a resource entry and a property of this same shape whose key string
  /// matches that entry exactly.
  /// </summary>
  internal static string WebCrawlerUiHelpers_FailedToAddUserAgent => Manager.GetString("WebCrawlerUiHelpers_FailedToAddUserAgent", resourceCulture);
}
