/*
 * Texts for the copy-mode page, the copy-flag list and the end point choice of the profile
 * editors.
 */
namespace Cyotek.CopyTools.Editors
{
  /// <summary>
  /// Texts of the profile editors (missing from the part).
  /// </summary>
  internal static class Strings
  {
    #region Constants

    /// <summary>
    /// Each copy-mode link has a Text and a NoteText constant, and the names put them in pairs.
    /// </summary>
    public const string _copyModeCopyCommandLink_NoteText = "Copies new and changed files from the source to the destination.";

    public const string _copyModeCopyCommandLink_Text = "Copy";

    public const string _copyModeDeleteCommandLink_NoteText = "Deletes the matching files from the destination.";

    public const string _copyModeDeleteCommandLink_Text = "Delete";

    public const string _copyModeHeaderLabel_Text = "How should files be copied?";

    public const string _copyModeMirrorCommandLink_NoteText = "Makes the destination the same as the source, deleting files that are not in the source.";

    public const string _copyModeMirrorCommandLink_Text = "Mirror";

    public const string _copyModeMoveCommandLink_NoteText = "Copies files to the destination, then deletes them from the source.";

    public const string _copyModeMoveCommandLink_Text = "Move";

    public const string AdvancedCopyAttributesGroupDescription = "Advanced copy options";

    /// <summary>
    /// Each flag group has a Name used as a key and a Description used as display text.
    /// </summary>
    public const string AdvancedCopyAttributesGroupName = "AdvancedCopyAttributes";

    public const string BackupGroupDescription = "Backup options";

    public const string BackupGroupName = "Backup";

    public const string BackupName = "Backup mode";

    public const string CantCreateEndPointCaption = "End Point";

    public const string CantCreateEndPointText = "The editor of this end point could not be created.";

    /// <summary>
    /// Its value is "flag".
    /// </summary>
    public const string COLUMN_INDEX_TAG = "flag";

    public const string ConfigureEndPointCaption = "End Point";

    public const string ConfigureEndPointText = "Please configure the end point.";

    public const string CopyAlternateDataStreamsName = "Copy alternate data streams";

    public const string CopyAttributesGroupDescription = "Copy options";

    public const string CopyAttributesGroupName = "CopyAttributes";

    public const string CopyAttributesName = "Copy attributes";

    public const string CopyDataName = "Copy data";

    public const string CopyFlatName = "Copy into one folder";

    public const string CopyLinksName = "Copy links";

    /// <summary>
    /// Each copy mode has a short name and a matching help text.
    /// </summary>
    public const string CopyModeCopy = "Copy";

    public const string CopyModeCopyHelp = "Copies new and changed files to the destination.";

    public const string CopyModeDelete = "Delete";

    public const string CopyModeDeleteHelp = "Deletes files from the destination.";

    public const string CopyModeEditor_DisplayName = "Copy Mode";

    public const string CopyModeEditor_Invalid_Caption = "Copy Mode";

    public const string CopyModeEditor_Invalid_Text = "Please choose a copy mode.";

    public const string CopyModeMirror = "Mirror";

    public const string CopyModeMirrorHelp = "Makes the destination the same as the source.";

    public const string CopyModeMove = "Move";

    public const string CopyModeMoveHelp = "Moves files to the destination.";

    public const string CopyObjectIdsName = "Copy object IDs";

    public const string CopySymLinkName = "Copy symbolic links";

    public const string CopyTimeStampsName = "Copy time stamps";

    public const string DeleteIncorrectlyCopiedName = "Delete incorrectly copied files";

    public const string DiscreteAccessControlListName = "Copy access control lists";

    public const string FailOnSkippedItemsName = "Fail on skipped items";

    public const string FlagColumnHeader = "Option";

    public const string OpenName = "Copy open files";

    public const string RestartableName = "Restartable mode";

    public const string SecurityGroupDescription = "Security options";

    public const string SecurityGroupName = "Security";

    public const string SelectEndPointTypeCaption = "End Point";

    public const string SelectEndPointTypeText = "Please select an end point type.";

    public const string SkipUnmatchedItemsName = "Skip unmatched items";

    public const string SourceEditorDisplayName = "Source";

    public const string SourceEditorHeaderText = "Where are the files copied from?";

    /// <summary>
    /// A help topic key, in the same upper-case form as the other topic keys.
    /// </summary>
    public const string SourceEditorHelp = "PROFILES_SOURCE";

    public const string UnbufferedName = "Unbuffered copy";

    #endregion
  }
}
