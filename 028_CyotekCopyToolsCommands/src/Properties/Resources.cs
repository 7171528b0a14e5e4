/*
 * Keeps the display strings and image names of the profile commands as constants, grouped per
 * command as Name_Text, Name_ToolTipText and Name_SmallImageName, with extra message texts for
 * deletion. Because they are const, their values are copied into each calling assembly when it is
 * built, so changing one needs those callers rebuilt to take effect. All image names share the
 * copytools- prefix.
 */
namespace Cyotek.CopyTools.Properties
{
  /// <summary>
  /// Texts and image names of the commands (the resource class is missing from the part).
  /// </summary>
  internal static class Resources
  {
    #region Constants

    public const string DeleteProfileCommand_Message = "Are you sure you want to delete the selected profiles?";

    public const string DeleteProfileCommand_RunningMessage = "A running profile cannot be deleted.";

    public const string DeleteProfileCommand_RunningMessageTitle = "Delete Profile";

    public const string DeleteProfileCommand_SmallImageName = "copytools-delete";

    /// <summary>
    /// The ampersand marks the letter after it as the access key when the text is shown on a
    /// Windows Forms menu item, so D is underlined here; a literal ampersand would need doubling.
    /// </summary>
    public const string DeleteProfileCommand_Text = "&Delete";

    public const string DeleteProfileCommand_ToolTipText = "Delete the selected profiles";

    public const string EditProfileCommand_SmallImageName = "copytools-edit";

    public const string EditProfileCommand_Text = "&Edit...";

    public const string EditProfileCommand_ToolTipText = "Edit the selected profiles";

    public const string NewProfileCommand_SmallImageName = "copytools-new";

    public const string NewProfileCommand_Text = "&New Profile...";

    public const string NewProfileCommand_ToolTipText = "Create a new profile";

    public const string PreviewProfileCommand_SmallImageName = "copytools-preview";

    public const string PreviewProfileCommand_Text = "&Preview";

    public const string PreviewProfileCommand_ToolTipText = "Preview what the selected profile would copy";

    public const string RunProfileCommand_SmallImageName = "copytools-run";

    public const string RunProfileCommand_Text = "&Run";

    public const string RunProfileCommand_ToolTipText = "Run the selected profiles now";

    public const string ViewLogCommand_SmallImageName = "copytools-viewlog";

    public const string ViewLogCommand_Text = "View &Log";

    public const string ViewLogCommand_ToolTipText = "View the log";

    #endregion
  }
}
