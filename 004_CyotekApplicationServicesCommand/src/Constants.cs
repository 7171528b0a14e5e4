// Command names, setting names and message texts of the standard commands (the class is missing from the parts).
namespace Cyotek.ApplicationServices.Commands
{
  internal static class Constants
  {
    #region Constants

    /// <summary>
    /// Command identifiers are lower camel case strings, distinct from the menu texts.
    /// </summary>
    public const string CommandExit = "exit";

    public const string CommandHelpAbout = "helpAbout";

    /// <summary>
    /// {0} is filled in by the caller, and &amp; marks the access key.
    /// </summary>
    public const string CommandHelpAboutText = "&About {0}";

    public const string CommandHelpContents = "helpContents";

    public const string CommandHelpCreateDonate = "helpDonate";

    public const string CommandHelpCreateIssue = "helpCreateIssue";

    public const string CommandHelpForums = "helpForums";

    public const string CommandHelpKnowledgeBase = "helpKnowledgeBase";

    public const string CommandHelpPrivacyPolicy = "helpPrivacyPolicy";

    public const string CommandHelpTechnicalSupport = "helpTechnicalSupport";

    public const string CommandHelpUpdateCheck = "helpUpdateCheck";

    /// <summary>
    /// Name of the setting that stores the last theme chosen.
    /// </summary>
    public const string LastThemeSetting = "Theme";

    /// <summary>
    /// {0} takes the version that is offered.
    /// </summary>
    public const string MessageUpdateCheckDownload = "Version {0} is available. Do you want to visit the download page?";

    public const string MessageUpdateCheckLatest = "You are using the latest version.";

    public const string OptionUpdateCheckDialogTitle = "Check for Updates";

    public const string OptionUpdateCheckErrorGeneral = "Unable to check for updates.";

    #endregion
  }
}
