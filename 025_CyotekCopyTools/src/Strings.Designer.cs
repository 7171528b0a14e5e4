using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Cyotek.CopyTools
{
  [CompilerGenerated]
  [DebuggerNonUserCode]
  [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
  public class Strings
  {
    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal Strings()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static ResourceManager ResourceManager
    {
      get
      {
        if (Strings.resourceMan == null)
        {
          Strings.resourceMan = new ResourceManager("Cyotek.CopyTools.Strings", typeof(Strings).Assembly);
        }
        return Strings.resourceMan;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static CultureInfo Culture
    {
      get
      {
        return Strings.resourceCulture;
      }
      set
      {
        Strings.resourceCulture = value;
      }
    }

    public static string DefaultFileName
    {
      get
      {
        return Strings.ResourceManager.GetString("DefaultFileName", Strings.resourceCulture);
      }
    }

    public static string ProfileSetExtension
    {
      get
      {
        return Strings.ResourceManager.GetString("ProfileSetExtension", Strings.resourceCulture);
      }
    }

    public static string ProfileSetFilter
    {
      get
      {
        return Strings.ResourceManager.GetString("ProfileSetFilter", Strings.resourceCulture);
      }
    }

    #region Added Members

    // the names the profile set, log service and directory entries (025), commands (028), editors (029)
    // and local end point (031) read; texts in Strings.resx

    public static string _copyModeCopyCommandLink_NoteText => Strings.ResourceManager.GetString("_copyModeCopyCommandLink_NoteText", Strings.resourceCulture);

    public static string _copyModeCopyCommandLink_Text => Strings.ResourceManager.GetString("_copyModeCopyCommandLink_Text", Strings.resourceCulture);

    public static string _copyModeDeleteCommandLink_NoteText => Strings.ResourceManager.GetString("_copyModeDeleteCommandLink_NoteText", Strings.resourceCulture);

    public static string _copyModeDeleteCommandLink_Text => Strings.ResourceManager.GetString("_copyModeDeleteCommandLink_Text", Strings.resourceCulture);

    public static string _copyModeHeaderLabel_Text => Strings.ResourceManager.GetString("_copyModeHeaderLabel_Text", Strings.resourceCulture);

    public static string _copyModeMirrorCommandLink_NoteText => Strings.ResourceManager.GetString("_copyModeMirrorCommandLink_NoteText", Strings.resourceCulture);

    public static string _copyModeMirrorCommandLink_Text => Strings.ResourceManager.GetString("_copyModeMirrorCommandLink_Text", Strings.resourceCulture);

    public static string _copyModeMoveCommandLink_NoteText => Strings.ResourceManager.GetString("_copyModeMoveCommandLink_NoteText", Strings.resourceCulture);

    public static string _copyModeMoveCommandLink_Text => Strings.ResourceManager.GetString("_copyModeMoveCommandLink_Text", Strings.resourceCulture);

    public static string AdvancedCopyAttributesGroupDescription => Strings.ResourceManager.GetString("AdvancedCopyAttributesGroupDescription", Strings.resourceCulture);

    public static string AdvancedCopyAttributesGroupName => Strings.ResourceManager.GetString("AdvancedCopyAttributesGroupName", Strings.resourceCulture);

    public static string BackupGroupDescription => Strings.ResourceManager.GetString("BackupGroupDescription", Strings.resourceCulture);

    public static string BackupGroupName => Strings.ResourceManager.GetString("BackupGroupName", Strings.resourceCulture);

    public static string BackupName => Strings.ResourceManager.GetString("BackupName", Strings.resourceCulture);

    public static string BackUpSettingKey => Strings.ResourceManager.GetString("BackUpSettingKey", Strings.resourceCulture);

    public static string CantCreateEndPointCaption => Strings.ResourceManager.GetString("CantCreateEndPointCaption", Strings.resourceCulture);

    public static string CantCreateEndPointText => Strings.ResourceManager.GetString("CantCreateEndPointText", Strings.resourceCulture);

    public static string COLUMN_INDEX_TAG => Strings.ResourceManager.GetString("COLUMN_INDEX_TAG", Strings.resourceCulture);

    public static string ConfigureEndPointCaption => Strings.ResourceManager.GetString("ConfigureEndPointCaption", Strings.resourceCulture);

    public static string ConfigureEndPointText => Strings.ResourceManager.GetString("ConfigureEndPointText", Strings.resourceCulture);

    public static string CopyAlternateDataStreamsName => Strings.ResourceManager.GetString("CopyAlternateDataStreamsName", Strings.resourceCulture);

    public static string CopyAttributesGroupDescription => Strings.ResourceManager.GetString("CopyAttributesGroupDescription", Strings.resourceCulture);

    public static string CopyAttributesGroupName => Strings.ResourceManager.GetString("CopyAttributesGroupName", Strings.resourceCulture);

    public static string CopyAttributesName => Strings.ResourceManager.GetString("CopyAttributesName", Strings.resourceCulture);

    public static string CopyDataName => Strings.ResourceManager.GetString("CopyDataName", Strings.resourceCulture);

    public static string CopyFlatName => Strings.ResourceManager.GetString("CopyFlatName", Strings.resourceCulture);

    public static string CopyLinksName => Strings.ResourceManager.GetString("CopyLinksName", Strings.resourceCulture);

    public static string CopyModeCopy => Strings.ResourceManager.GetString("CopyModeCopy", Strings.resourceCulture);

    public static string CopyModeCopyHelp => Strings.ResourceManager.GetString("CopyModeCopyHelp", Strings.resourceCulture);

    public static string CopyModeDelete => Strings.ResourceManager.GetString("CopyModeDelete", Strings.resourceCulture);

    public static string CopyModeDeleteHelp => Strings.ResourceManager.GetString("CopyModeDeleteHelp", Strings.resourceCulture);

    public static string CopyModeEditor_DisplayName => Strings.ResourceManager.GetString("CopyModeEditor_DisplayName", Strings.resourceCulture);

    public static string CopyModeEditor_Invalid_Caption => Strings.ResourceManager.GetString("CopyModeEditor_Invalid_Caption", Strings.resourceCulture);

    public static string CopyModeEditor_Invalid_Text => Strings.ResourceManager.GetString("CopyModeEditor_Invalid_Text", Strings.resourceCulture);

    public static string CopyModeMirror => Strings.ResourceManager.GetString("CopyModeMirror", Strings.resourceCulture);

    public static string CopyModeMirrorHelp => Strings.ResourceManager.GetString("CopyModeMirrorHelp", Strings.resourceCulture);

    public static string CopyModeMove => Strings.ResourceManager.GetString("CopyModeMove", Strings.resourceCulture);

    public static string CopyModeMoveHelp => Strings.ResourceManager.GetString("CopyModeMoveHelp", Strings.resourceCulture);

    public static string CopyObjectIdsName => Strings.ResourceManager.GetString("CopyObjectIdsName", Strings.resourceCulture);

    public static string CopySymLinkName => Strings.ResourceManager.GetString("CopySymLinkName", Strings.resourceCulture);

    public static string CopyTimeStampsName => Strings.ResourceManager.GetString("CopyTimeStampsName", Strings.resourceCulture);

    public static string CopyToolsExitCommand_CloseToSystemTray => Strings.ResourceManager.GetString("CopyToolsExitCommand_CloseToSystemTray", Strings.resourceCulture);

    public static string CopyToolsExitCommand_Exit => Strings.ResourceManager.GetString("CopyToolsExitCommand_Exit", Strings.resourceCulture);

    public static string CopyToolsExitCommand_Tip => Strings.ResourceManager.GetString("CopyToolsExitCommand_Tip", Strings.resourceCulture);

    public static string CopyToolsExitCommand_Title => Strings.ResourceManager.GetString("CopyToolsExitCommand_Title", Strings.resourceCulture);

    public static string DefaultProfileName => Strings.ResourceManager.GetString("DefaultProfileName", Strings.resourceCulture);

    public static string DeleteIncorrectlyCopiedName => Strings.ResourceManager.GetString("DeleteIncorrectlyCopiedName", Strings.resourceCulture);

    public static string DirectoryEntryNameCannotBeEmptyString => Strings.ResourceManager.GetString("DirectoryEntryNameCannotBeEmptyString", Strings.resourceCulture);

    public static string DiscreteAccessControlListName => Strings.ResourceManager.GetString("DiscreteAccessControlListName", Strings.resourceCulture);

    public static string DuplicateProfileCommand_Tip => Strings.ResourceManager.GetString("DuplicateProfileCommand_Tip", Strings.resourceCulture);

    public static string DuplicateProfileCommand_Title => Strings.ResourceManager.GetString("DuplicateProfileCommand_Title", Strings.resourceCulture);

    public static string EditionAttributeName => Strings.ResourceManager.GetString("EditionAttributeName", Strings.resourceCulture);

    public static string ExportProfilesCommand_FileDialogTitle => Strings.ResourceManager.GetString("ExportProfilesCommand_FileDialogTitle", Strings.resourceCulture);

    public static string ExportProfilesCommand_Title => Strings.ResourceManager.GetString("ExportProfilesCommand_Title", Strings.resourceCulture);

    public static string ExportSelectedProfilesCommand_Tip => Strings.ResourceManager.GetString("ExportSelectedProfilesCommand_Tip", Strings.resourceCulture);

    public static string FailOnSkippedItemsName => Strings.ResourceManager.GetString("FailOnSkippedItemsName", Strings.resourceCulture);

    public static string FlagColumnHeader => Strings.ResourceManager.GetString("FlagColumnHeader", Strings.resourceCulture);

    public static string GeneratorAttributeName => Strings.ResourceManager.GetString("GeneratorAttributeName", Strings.resourceCulture);

    public static string GroupPropertyName => Strings.ResourceManager.GetString("GroupPropertyName", Strings.resourceCulture);

    public static string GroupsPropertyName => Strings.ResourceManager.GetString("GroupsPropertyName", Strings.resourceCulture);

    public static string ItemPropertyName => Strings.ResourceManager.GetString("ItemPropertyName", Strings.resourceCulture);

    public static string LastSavedPropertyName => Strings.ResourceManager.GetString("LastSavedPropertyName", Strings.resourceCulture);

    public static string LocalEndPointDescription => Strings.ResourceManager.GetString("LocalEndPointDescription", Strings.resourceCulture);

    public static string LocalEndPointName => Strings.ResourceManager.GetString("LocalEndPointName", Strings.resourceCulture);

    public static string ManualScheduleCommand_Tip => Strings.ResourceManager.GetString("ManualScheduleCommand_Tip", Strings.resourceCulture);

    public static string ManualScheduleProfileCommand_Title => Strings.ResourceManager.GetString("ManualScheduleProfileCommand_Title", Strings.resourceCulture);

    public static string MaximumBackupSettingKey => Strings.ResourceManager.GetString("MaximumBackupSettingKey", Strings.resourceCulture);

    public static string OpenName => Strings.ResourceManager.GetString("OpenName", Strings.resourceCulture);

    public static string ProfilesPropertyName => Strings.ResourceManager.GetString("ProfilesPropertyName", Strings.resourceCulture);

    public static string Project_AtLeastOneLocationMessage => Strings.ResourceManager.GetString("Project_AtLeastOneLocationMessage", Strings.resourceCulture);

    public static string Project_InvalidPath => Strings.ResourceManager.GetString("Project_InvalidPath", Strings.resourceCulture);

    public static string Project_SelectLocation => Strings.ResourceManager.GetString("Project_SelectLocation", Strings.resourceCulture);

    public static string ResetStatusCommand_Tip => Strings.ResourceManager.GetString("ResetStatusCommand_Tip", Strings.resourceCulture);

    public static string ResetStatusProfileCommand_Title => Strings.ResourceManager.GetString("ResetStatusProfileCommand_Title", Strings.resourceCulture);

    public static string RestartableName => Strings.ResourceManager.GetString("RestartableName", Strings.resourceCulture);

    public static string RootElementName => Strings.ResourceManager.GetString("RootElementName", Strings.resourceCulture);

    public static string RunSelectedProfilesCommand_Title => Strings.ResourceManager.GetString("RunSelectedProfilesCommand_Title", Strings.resourceCulture);

    public static string SecurityGroupDescription => Strings.ResourceManager.GetString("SecurityGroupDescription", Strings.resourceCulture);

    public static string SecurityGroupName => Strings.ResourceManager.GetString("SecurityGroupName", Strings.resourceCulture);

    public static string SelectEndPointTypeCaption => Strings.ResourceManager.GetString("SelectEndPointTypeCaption", Strings.resourceCulture);

    public static string SelectEndPointTypeText => Strings.ResourceManager.GetString("SelectEndPointTypeText", Strings.resourceCulture);

    public static string SetNextRunTimeCommand_Title => Strings.ResourceManager.GetString("SetNextRunTimeCommand_Title", Strings.resourceCulture);

    public static string ShowCommand_Tip => Strings.ResourceManager.GetString("ShowCommand_Tip", Strings.resourceCulture);

    public static string ShowCommandTitle => Strings.ResourceManager.GetString("ShowCommandTitle", Strings.resourceCulture);

    public static string SkipUnmatchedItemsName => Strings.ResourceManager.GetString("SkipUnmatchedItemsName", Strings.resourceCulture);

    public static string SourceEditorDisplayName => Strings.ResourceManager.GetString("SourceEditorDisplayName", Strings.resourceCulture);

    public static string SourceEditorHeaderText => Strings.ResourceManager.GetString("SourceEditorHeaderText", Strings.resourceCulture);

    public static string SourceEditorHelp => Strings.ResourceManager.GetString("SourceEditorHelp", Strings.resourceCulture);

    public static string UnbufferedName => Strings.ResourceManager.GetString("UnbufferedName", Strings.resourceCulture);

    public static string VersionAttributeName => Strings.ResourceManager.GetString("VersionAttributeName", Strings.resourceCulture);

    #endregion
  }
}
