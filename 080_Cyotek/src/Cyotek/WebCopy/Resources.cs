/*
 * Holds the fixed English text of the New Project Wizard pages: the step names shown in the
 * wizard's title and step list, a validation message, and the summary lines. Entries containing
 * {0} are composite format strings that take one argument.
 */
namespace Cyotek.WebCopy
{
  /// <summary>
  /// Text of the New Project Wizard pages.
  /// </summary>
  internal static class Resources
  {
    #region Constants

    /// <summary>
    /// Returned as the exclusions page's StepText, which WizardForm puts in both its title label
    /// and its step list.
    /// </summary>
    public const string ExclusionsStepText = "Exclusions";

    public const string FileTypesStepNoTypesChecked = "Select at least one type of file to copy.";

    public const string FileTypesStepText = "File Types";

    public const string LocalStepText = "Save Folder";

    public const string NPWBP_Step_Text_Browser = "Web Browser";

    public const string NPWCMP_Step_Text_Crawling = "Crawl Mode";

    public const string Page_Summary_CrawlAboveRoot = "Crawl above the root address: {0}";

    public const string Page_Summary_CrawlEverything = "Crawl everything: {0}";

    public const string Page_Summary_CrawlSiblingDomains = "Crawl sibling domains: {0}";

    public const string Page_Summary_CrawlSubDomains = "Crawl sub domains: {0}";

    public const string Page_Summary_CreateFolderForDomain = "Create a folder for the domain: {0}";

    public const string Page_Summary_DownloadAllResources = "Download all resources: {0}";

    public const string Page_Summary_EmbeddedBrowserMode = "Use the web browser: {0}";

    public const string Page_Summary_EmptySaveFolder = "Empty the save folder before copying: {0}";

    public const string Page_Summary_FlattenWebsiteDirectories = "Flatten website folders: {0}";

    public const string Page_Summary_FriendlyName = "Website: {0}";

    public const string Page_Summary_MaximumDepth = "Maximum depth: {0}";

    public const string Page_Summary_MaximumDepth_NoLimit = "no limit";

    /// <summary>
    /// A one-argument format, so string.Format(Page_Summary_MaximumDepth_SetDepth, 3) gives "3
    /// levels", and that text can fill the {0} of Page_Summary_MaximumDepth.
    /// </summary>
    public const string Page_Summary_MaximumDepth_SetDepth = "{0} levels";

    public const string Page_Summary_Rules = "Rules:";

    /// <summary>
    /// The leading space matters because Page_Summary_Rules has no placeholder: joining the two
    /// gives "Rules: none".
    /// </summary>
    public const string Page_Summary_Rules_None = " none";

    public const string Page_Summary_SaveFolder = "Save folder: {0}";

    public const string Page_Summary_StepText = "Summary";

    public const string Page_Summary_UseRecycleBin = "Use the recycle bin: {0}";

    public const string Page_Summary_UserAgent = "User agent: {0}";

    public const string Page_Summary_UserAgent_UseDefault = "default";

    public const string UriListStepText = "Website";

    #endregion
  }
}
