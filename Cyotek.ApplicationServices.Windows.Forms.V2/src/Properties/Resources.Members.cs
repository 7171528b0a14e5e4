/*
 * Gives named, read-only access to string resource entries. Each property passes its own name as
 * the key to ResourceManager.GetString, together with resourceCulture. Nothing is cached, so every
 * read is a new lookup. The culture in effect at the time of the read decides which localized text
 * comes back. Callers treat these values as display text, image names, message parts or tag names,
 * but here each one is only a string looked up by key.
 */
namespace Cyotek.ApplicationServices.Windows.Forms.Properties
{
  /// <summary>
  /// The resource entries the code reads that the generated half does not list (in Resources.resx).
  /// </summary>
  internal partial class Resources
  {
    #region Properties

    /// <summary>
    /// The key string and the property name are spelled the same in every entry here. A renamed
    /// property keeps working only while its key string still matches the resource entry.
    /// </summary>
    internal static string ActivateWindowCommand_Name => ResourceManager.GetString("ActivateWindowCommand_Name", resourceCulture);

    /// <summary>
    /// Read each time it is used, so a culture change shows up on the next read.
    /// </summary>
    internal static string BarsStandardLabel => ResourceManager.GetString("BarsStandardLabel", resourceCulture);

    /// <summary>
    /// The key keeps the upper-case form of its entry, and the lookup uses it exactly as written.
    /// </summary>
    internal static string COMMANDITEM_UNKNOWN_ITEM_TEXT => ResourceManager.GetString("COMMANDITEM_UNKNOWN_ITEM_TEXT", resourceCulture);

    /// <summary>
    /// This and the next three entries are separate pieces of text that the update check puts
    /// together for its message.
    /// </summary>
    internal static string CheckForUpdatesCommand_Available => ResourceManager.GetString("CheckForUpdatesCommand_Available", resourceCulture);

    internal static string CheckForUpdatesCommand_Current => ResourceManager.GetString("CheckForUpdatesCommand_Current", resourceCulture);

    internal static string CheckForUpdatesCommand_Message => ResourceManager.GetString("CheckForUpdatesCommand_Message", resourceCulture);

    internal static string CheckForUpdatesCommand_Title => ResourceManager.GetString("CheckForUpdatesCommand_Title", resourceCulture);

    /// <summary>
    /// Each command here has a Name entry, and most also have a SmallImageName entry that holds the
    /// name of an image as a string.
    /// </summary>
    internal static string CloseActiveDocumentCommand_Name => ResourceManager.GetString("CloseActiveDocumentCommand_Name", resourceCulture);

    internal static string CloseActiveDocumentCommand_SmallImageName => ResourceManager.GetString("CloseActiveDocumentCommand_SmallImageName", resourceCulture);

    internal static string CloseAllDocumentsCommand_Name => ResourceManager.GetString("CloseAllDocumentsCommand_Name", resourceCulture);

    internal static string CloseAllDocumentsCommand_SmallImageName => ResourceManager.GetString("CloseAllDocumentsCommand_SmallImageName", resourceCulture);

    /// <summary>
    /// This and the folder variant are the texts the two path property editors use when a value has
    /// the wrong type.
    /// </summary>
    internal static string FileNamePropertyEditor_ValueTypeInvalid => ResourceManager.GetString("FileNamePropertyEditor_ValueTypeInvalid", resourceCulture);

    internal static string FolderNamePropertyEditor_ValueTypeInvalid => ResourceManager.GetString("FolderNamePropertyEditor_ValueTypeInvalid", resourceCulture);

    /// <summary>
    /// Read on demand like every other entry; the string itself is returned unchanged.
    /// </summary>
    internal static string ManageDocumentMultipleInstancesErrorMessage => ResourceManager.GetString("ManageDocumentMultipleInstancesErrorMessage", resourceCulture);

    /// <summary>
    /// This and the next three entries cover the messages and name used by the new document
    /// command.
    /// </summary>
    internal static string NewDocumentCommand_DesignerCreateFailed => ResourceManager.GetString("NewDocumentCommand_DesignerCreateFailed", resourceCulture);

    internal static string NewDocumentCommand_Name => ResourceManager.GetString("NewDocumentCommand_Name", resourceCulture);

    internal static string NewDocumentCommand_NotCreatableDocuments => ResourceManager.GetString("NewDocumentCommand_NotCreatableDocuments", resourceCulture);

    internal static string NewDocumentCommand_SmallImageName => ResourceManager.GetString("NewDocumentCommand_SmallImageName", resourceCulture);

    internal static string NewDocumentCommand_UnableToQuery => ResourceManager.GetString("NewDocumentCommand_UnableToQuery", resourceCulture);

    /// <summary>
    /// A single message string; any check of the scheme happens where the string is used.
    /// </summary>
    internal static string SchemeMustBeHttpOrHttps => ResourceManager.GetString("SchemeMustBeHttpOrHttps", resourceCulture);

    internal static string SendASmileCommand_Name => ResourceManager.GetString("SendASmileCommand_Name", resourceCulture);

    internal static string SendASmileCommand_SmallImageName => ResourceManager.GetString("SendASmileCommand_SmallImageName", resourceCulture);

    /// <summary>
    /// This entry and the next two name the three help preference commands, one for each place help
    /// can be shown.
    /// </summary>
    internal static string SetHelpPreferenceExternalBrowserCommand_Name => ResourceManager.GetString("SetHelpPreferenceExternalBrowserCommand_Name", resourceCulture);

    internal static string SetHelpPreferenceInternalBrowserCommand_Name => ResourceManager.GetString("SetHelpPreferenceInternalBrowserCommand_Name", resourceCulture);

    internal static string SetHelpPreferenceViewerCommand_Name => ResourceManager.GetString("SetHelpPreferenceViewerCommand_Name", resourceCulture);

    /// <summary>
    /// The suffix 2 is part of the key itself, so the lookup must keep it.
    /// </summary>
    internal static string StateDocumentSaveErrorText2 => ResourceManager.GetString("StateDocumentSaveErrorText2", resourceCulture);

    internal static string StateDocumentSaveErrorTitle => ResourceManager.GetString("StateDocumentSaveErrorTitle", resourceCulture);

    /// <summary>
    /// Even this file name is looked up under resourceCulture, like every other entry.
    /// </summary>
    internal static string StaticCacheFileName => ResourceManager.GetString("StaticCacheFileName", resourceCulture);

    /// <summary>
    /// This and the following tag entries supply the names the cached manifest code reads and
    /// writes for each field.
    /// </summary>
    internal static string StaticCachedManifestAuthorTag => ResourceManager.GetString("StaticCachedManifestAuthorTag", resourceCulture);

    internal static string StaticCachedManifestCopyrightTag => ResourceManager.GetString("StaticCachedManifestCopyrightTag", resourceCulture);

    internal static string StaticCachedManifestDescriptionTag => ResourceManager.GetString("StaticCachedManifestDescriptionTag", resourceCulture);

    internal static string StaticCachedManifestDisplayNameTag => ResourceManager.GetString("StaticCachedManifestDisplayNameTag", resourceCulture);

    internal static string StaticCachedManifestImageTag => ResourceManager.GetString("StaticCachedManifestImageTag", resourceCulture);

    internal static string StaticCachedManifestPackageNameTag => ResourceManager.GetString("StaticCachedManifestPackageNameTag", resourceCulture);

    internal static string StaticCachedManifestVersionTag => ResourceManager.GetString("StaticCachedManifestVersionTag", resourceCulture);

    internal static string StaticCachedManifestWebsiteTag => ResourceManager.GetString("StaticCachedManifestWebsiteTag", resourceCulture);

    /// <summary>
    /// The name and image entries of the refresh command, in the same pattern as the other
    /// commands.
    /// </summary>
    internal static string ViewRefreshCommand_Name => ResourceManager.GetString("ViewRefreshCommand_Name", resourceCulture);

    internal static string ViewRefreshCommand_SmallImageName => ResourceManager.GetString("ViewRefreshCommand_SmallImageName", resourceCulture);

    /// <summary>
    /// The last entry; any new one needs a matching resource key spelled exactly like its property.
    /// </summary>
    internal static string WindowListCommand_Name => ResourceManager.GetString("WindowListCommand_Name", resourceCulture);

    #endregion
  }
}
