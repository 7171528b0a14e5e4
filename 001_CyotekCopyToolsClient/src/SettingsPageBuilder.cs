/*
 * Builds the settings dialog as a collection of pages, each made of groups of UI setting editors.
 * Each editor is seeded from the current CopyToolsAppSettings, and one handles registering the
 * application to start with Windows. CreateSettingPages calls four page builders, and the order of
 * those calls fixes the page order. Each builder casts ServiceManager.Current.Settings to
 * CopyToolsAppSettings, so that service must hold that type or the cast throws. The
 * start-with-Windows entry is the only one here given a SaveSettingAction. It routes through
 * ApplyStartupSetting, which changes the startup registration only when the chosen value differs
 * from the current one.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Settings;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.CopyTools.Client.Properties;
using Cyotek.CopyTools.Editors;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.CopyTools.Client
{
  internal static class SettingsPageBuilder
  {

    #region Static Methods

    /// <summary>
    /// Casts to BooleanUiSetting, so it must only be attached to a boolean setting. The
    /// registration is compared with the wanted value first. For example, if the application is
    /// already registered and enabled is true, nothing is written. A Win32Exception from the update
    /// is shown to the user and not rethrown, so the rest of the save carries on.
    /// </summary>
    public static void ApplyStartupSetting(UiSetting setting)
    {
      bool enabled;

      enabled = ((BooleanUiSetting)setting).Value;

      if (StartupManager.IsRegisteredForStartup() != enabled)
      {
        try
        {
          StartupManager.UpdateStartupApplicationState(enabled);
        }
        catch (Win32Exception ex)
        {
          MessageWindow.Show(Resources.Error_UpdateStartupState, ex.GetBaseException().Message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
      }
    }

    /// <summary>
    /// The dialog shows pages in this order: copy tools, behavior, file system icons, appearance.
    /// </summary>
    internal static UiSettingGroupPageCollection CreateSettingPages()
    {
      UiSettingGroupPageCollection pages;

      pages = new UiSettingGroupPageCollection();
      pages.Add(GetCopyToolsSettings());
      pages.Add(GetBehaviorSettings());
      pages.Add(GetExternalToolsSettings());
      pages.Add(GetAppearanceSettings());

      return pages;
    }

    /// <summary>
    /// The appearance page holds one group titled with the external-tools resource. That group
    /// contains the compare-tool command line, edited as a file name.
    /// </summary>
    private static UiSettingGroupPage GetAppearanceSettings()
    {
      UiSettingGroupPage page;
      UiSettingGroup group;
      CopyToolsAppSettings settings;

      settings = (CopyToolsAppSettings)Cyotek.ApplicationServices.ServiceManager.Current.Settings;

      page = new UiSettingGroupPage(CopyToolSettingsPageNames.Appearance, CopyToolSettingsPageNames.Appearance, Icons.SettingsAppearanceGroup);

      group = new UiSettingGroup(Resources.SettingGroup_ExternalTools, CopyToolSettingsPageNames.Appearance);
      group.Settings.Add(new FileNameUiSetting
      {
        Name = Resources.Setting_CompareToolCommandLine_Name,
        Text = Resources.Setting_CompareToolCommandLine_Text,
        Value = settings.CompareToolCommandLine
      });
      page.Groups.Add(group);

      return page;
    }

    private static UiSettingGroupPage GetBehaviorSettings()
    {
      UiSettingGroupPage page;
      UiSettingGroup group;
      CopyToolsAppSettings settings;

      settings = (CopyToolsAppSettings)Cyotek.ApplicationServices.ServiceManager.Current.Settings;

      page = new UiSettingGroupPage(CopyToolSettingsPageNames.Behavior, CopyToolSettingsPageNames.Behavior, Icons.SettingsBehaviorGroup);

      group = new UiSettingGroup(CopyToolSettingsPageNames.Behavior, CopyToolSettingsPageNames.Behavior);
      group.Settings.Add(new BooleanUiSetting
      {
        Name = Resources.Setting_CopyProgressEnabled_Name,
        Text = Resources.Setting_CopyProgressEnabled_Text,
        Value = settings.ShowCopyProgress
      });
      group.Settings.Add(new BooleanUiSetting
      {
        Name = Resources.Setting_CopyFileNamesEnabled_Name,
        Text = Resources.Setting_CopyFileNamesEnabled_Text,
        Value = settings.ShowCopyFileNames
      });
      group.Settings.Add(new BooleanUiSetting
      {
        Name = Resources.Setting_CopyProgressInWindowTitle_Name,
        Text = Resources.Setting_CopyProgressInWindowTitle_Text,
        Value = settings.ShowCopyProgressInWindowTitle
      });
      // Uses the ThreadPriority enum as the choices. BreakBefore marks this entry as the start of
      // a new run within the group, after the three display toggles.
      group.Settings.Add(new EnumUiSetting<System.Threading.ThreadPriority>
      {
        Name = Resources.Setting_TaskPriority_Name,
        Text = Resources.Setting_TaskPriority_Text,
        Value = settings.TaskPriority,
        BreakBefore = true
      });
      group.Settings.Add(new BooleanUiSetting
      {
        Name = Resources.Setting_PreventSystemSleep_Name,
        Text = Resources.Setting_PreventSystemSleep_Text,
        Value = settings.PreventSystemSleep,
      });
      page.Groups.Add(group);

      // A second group on the behavior page holds the copy and delete colours.
      group = new UiSettingGroup(Resources.SettingGroup_Statistics, Resources.SettingGroup_Statistics);
      group.Settings.Add(new ColorUiSetting
      {
        Name = Resources.Setting_CopyColor_Name,
        Text = Resources.Setting_CopyColor_Text,
        Value = settings.CopyColor,
      });
      group.Settings.Add(new ColorUiSetting
      {
        Name = Resources.Setting_DeleteColor_Name,
        Text = Resources.Setting_DeleteColor_Text,
        Value = settings.DeleteColor,
      });
      page.Groups.Add(group);

      return page;
    }

    private static UiSettingGroupPage GetCopyToolsSettings()
    {
      UiSettingGroupPage page;
      UiSettingGroup group;
      CopyToolsAppSettings settings;

      settings = (CopyToolsAppSettings)Cyotek.ApplicationServices.ServiceManager.Current.Settings;

      page = new UiSettingGroupPage(CopyToolSettingsPageNames.CopyTools, CopyToolSettingsPageNames.CopyTools, Icons.SettingsInformationGroup);

      // The extra braces only scope the nud local to this group's setup.
      group = new UiSettingGroup(Resources.SettingGroup_LogFile, Resources.SettingGroup_LogFile);
      {
        // Caps the maximum log size at 10 * 1024 = 10240. No Minimum is set here.
        IntegerUiSetting nud = new IntegerUiSetting
        {
          Name = Resources.Setting_LogMaxSize_Name,
          Text = Resources.Setting_LogMaxSize_Text,
          Value = settings.MaxLogSize,
          Maximum = 10 * 1024
        };

        group.Settings.Add(nud);
        group.Settings.Add(new BooleanUiSetting
        {
          Name = Resources.Setting_ClearLogAtStartup_Name,
          Text = Resources.Setting_ClearLogAtStartup_Text,
          Value = settings.ClearLogAtStartup
        });
        group.Settings.Add(new FolderNameUiSetting
        {
          Name = Resources.Setting_LogPath_Name,
          Text = Resources.Setting_LogPath_Text,
          Value = settings.LogPath
        });
        page.Groups.Add(group);
      }

      group = new UiSettingGroup(Resources.SettingGroup_StartupShutdown, Resources.SettingGroup_StartupShutdown_Help);
      group.Settings.Add(new BooleanUiSetting
      {
        Name = Resources.Setting_ShowSplashScreen_Name,
        Text = TranslationProvider.Translate(Resources.Setting_ShowSplashScreen_Text, 's'),
        Value = settings.ShowSplashScreen,
      });
      // Seeded from the live registration state rather than from stored settings, so the dialog
      // reflects what StartupManager reports. Saving this entry calls ApplyStartupSetting.
      group.Settings.Add(new BooleanUiSetting
      {
        Name = Resources.Setting_StartWithWindows_Name,
        Text = Resources.Setting_StartWithWindows_Text,
        Value = StartupManager.IsRegisteredForStartup(),
        SaveSettingAction = ApplyStartupSetting
      });
      group.Settings.Add(new BooleanUiSetting
      {
        Name = Resources.Setting_StartMinimized_Name,
        Text = Resources.Setting_StartMinimized_Text,
        Value = settings.StartMinimized
      });
      group.Settings.Add(new BooleanUiSetting
      {
        Name = Resources.Setting_ExitIfWindowClosed_Name,
        Text = Resources.Setting_ExitIfWindowClosed_Text,
        Value = settings.ExitIfApplicationWindowClosed
      });
      group.Settings.Add(new BooleanUiSetting
      {
        Name = Resources.Setting_RunShutdownProfilesOnExit_Name,
        Text = Resources.Setting_RunShutdownProfilesOnExit_Text,
        Value = settings.RunShutdownProfilesOnExit
      });
      // Both delays are limited to the inclusive range 0 to 3600. BreakBefore starts them as a new
      // run after the boolean options.
      group.Settings.Add(new IntegerUiSetting
      {
        Name = Resources.Setting_StartupDelay_Name,
        Text = Resources.Setting_StartupDelay_Text,
        Value = settings.StartupDelay,
        Minimum = 0,
        Maximum = 3600,
        BreakBefore = true,
      });
      group.Settings.Add(new IntegerUiSetting
      {
        Name = Resources.Setting_WakeUpStartupDelay_Name,
        Text = Resources.Setting_WakeUpStartupDelay_Text,
        Value = settings.WakeUpDelay,
        Minimum = 0,
        Maximum = 3600,
      });
      page.Groups.Add(group);

      // Appends a ready-made update-check group rather than one built from CopyToolsAppSettings.
      page.Groups.Add(new UpdateCheckSettingsGroup());

      return page;
    }

    /// <summary>
    /// Builds the FileSystemIcons page, which has a folder-icons group with the shell-icons option
    /// followed by the shared font settings group.
    /// </summary>
    private static UiSettingGroupPage GetExternalToolsSettings()
    {
      UiSettingGroupPage page;
      UiSettingGroup group;
      CopyToolsAppSettings settings;

      settings = (CopyToolsAppSettings)Cyotek.ApplicationServices.ServiceManager.Current.Settings;

      page = new UiSettingGroupPage(CopyToolSettingsPageNames.FileSystemIcons, CopyToolSettingsPageNames.FileSystemIcons, Icons.SettingsIcons);

      group = new UiSettingGroup(Resources.SettingGroup_FolderIcons, Resources.SettingGroup_FolderIcons);
      group.Settings.Add(new BooleanUiSetting
      {
        Name = Resources.Setting_UseShellIcons_Name,
        Text = Resources.Setting_UseShellIcons_Text,
        Value = settings.UseShellIcons
      });
      page.Groups.Add(group);
      page.Groups.Add(new Cyotek.ApplicationServices.Windows.Forms.Settings.FontSettingsGroup());

      return page;
    }

    #endregion
  }
}
