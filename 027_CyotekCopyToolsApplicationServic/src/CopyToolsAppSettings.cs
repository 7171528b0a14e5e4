/*
 * Typed, persisted application settings: each property reads its value under its own name through
 * the AppSettings helpers, with a default when nothing is stored, and writes back through
 * SaveSetting. Two paths are computed rather than stored, and the task priority is capped when
 * read. No property depends on another except LogPath, which falls back to DefaultLogPath.
 */
using System;
using System.IO;
using System.Threading;
using Cyotek.ApplicationServices;
using Cyotek.Collections;

namespace Cyotek.CopyTools.ApplicationServices
{
  public class CopyToolsAppSettings : AppSettings, ICopyToolsAppSettings
  {
    #region Properties

    public bool ClearLogAtStartup
    {
      get { return GetBoolean(nameof(ClearLogAtStartup)); }
      set { SaveSetting(nameof(ClearLogAtStartup), value); }
    }

    public string CommonLogFileName
    {
      // the shared log of the jobs without a log of their own; MainForm.ViewLog opens this name
      get { return "Copy Tools.log"; }
    }

    public string CompareToolCommandLine
    {
      get { return GetString(nameof(CompareToolCommandLine), string.Empty); }
      set { SaveSetting(nameof(CompareToolCommandLine), value); }
    }

    public System.Drawing.Color CopyColor
    {
      get { return GetColor(nameof(CopyColor), System.Drawing.Color.SeaGreen); }
      set { SaveSetting(nameof(CopyColor), value); }
    }

    public string DefaultLogPath
    {
      // Built from the per-user settings folder; nameof(CopyTools) gives the file name
      // CopyTools.log, which differs from CommonLogFileName.
      get { return Path.Combine(ApplicationEnvironment.UserSettingsFolder, nameof(CopyTools) + ".log"); }
    }

    public System.Drawing.Color DeleteColor
    {
      get { return GetColor(nameof(DeleteColor), System.Drawing.Color.Maroon); }
      set { SaveSetting(nameof(DeleteColor), value); }
    }

    public string[] ExclusionFilters
    {
      // When the key is absent an empty array is returned rather than null, so callers can
      // enumerate the filters without a null check.
      get { return GetSetting(nameof(ExclusionFilters), EmptyArray<string>.Empty); }
      set { SaveSetting(nameof(ExclusionFilters), value); }
    }

    public bool ExitIfApplicationWindowClosed
    {
      get { return GetBoolean(nameof(ExitIfApplicationWindowClosed)); }
      set { SaveSetting(nameof(ExitIfApplicationWindowClosed), value); }
    }

    public string[] InclusionFilters
    {
      get { return GetSetting(nameof(InclusionFilters), EmptyArray<string>.Empty); }
      set { SaveSetting(nameof(InclusionFilters), value); }
    }

    public string LogPath
    {
      // Falls back to DefaultLogPath when no path has been saved, which places the log under the
      // user settings folder.
      get { return GetString(nameof(LogPath), DefaultLogPath); }
      set { SaveSetting(nameof(LogPath), value); }
    }

    public int MaxLogSize
    {
      // The default of 2048 applies until a value is saved.
      get { return GetSetting(nameof(MaxLogSize), 2048); }
      set { SaveSetting(nameof(MaxLogSize), value); }
    }

    public TimeSpan PollInterval
    {
      // Stored as a number of seconds and rebuilt with TimeSpan.FromSeconds; with nothing stored
      // the interval is 20 seconds.
      get { return TimeSpan.FromSeconds(GetInt(nameof(PollInterval), 20)); }
      // Saves TotalSeconds, so the setter and getter agree on seconds as the stored unit.
      set { SaveSetting(nameof(PollInterval), value.TotalSeconds); }
    }

    public bool PreventSystemSleep
    {
      // Defaults to true, unlike the boolean settings that are read without an explicit default.
      get { return GetBoolean(nameof(PreventSystemSleep), true); }
      set { SaveSetting(nameof(PreventSystemSleep), value); }
    }

    public bool RunShutdownProfilesOnExit
    {
      get { return GetBoolean(nameof(RunShutdownProfilesOnExit)); }
      set { SaveSetting(nameof(RunShutdownProfilesOnExit), value); }
    }

    public bool ShowCopyFileNames
    {
      get { return GetBoolean(nameof(ShowCopyFileNames)); }
      set { SaveSetting(nameof(ShowCopyFileNames), value); }
    }

    public bool ShowCopyProgress
    {
      get { return GetBoolean(nameof(ShowCopyProgress), true); }
      set { SaveSetting(nameof(ShowCopyProgress), value); }
    }

    public bool ShowCopyProgressInWindowTitle
    {
      get { return GetBoolean(nameof(ShowCopyProgressInWindowTitle)); }
      set { SaveSetting(nameof(ShowCopyProgressInWindowTitle), value); }
    }

    public bool StartMinimized
    {
      get { return GetBoolean(nameof(StartMinimized)); }
      set { SaveSetting(nameof(StartMinimized), value); }
    }

    public int StartupDelay
    {
      // StartupDelay and WakeUpDelay both default to 30 when unset.
      get { return GetSetting(nameof(StartupDelay), 30); }
      set { SaveSetting(nameof(StartupDelay), value); }
    }

    public ThreadPriority TaskPriority
    {
      get
      {
        // Reads the stored enum, using Normal when the key is missing.
        ThreadPriority priority = GetEnum(nameof(TaskPriority), ThreadPriority.Normal);

        // Caps the result at Normal: Lowest and BelowNormal pass through, while a stored
        // AboveNormal or Highest comes back as Normal. The setter does not clamp, so the raw value
        // stays saved.
        return priority <= ThreadPriority.Normal ? priority : ThreadPriority.Normal;
      }
      set { SaveSetting(nameof(TaskPriority), value); }
    }

    public bool UseMultipleThreadsForScanning
    {
      get { return GetBoolean(nameof(UseMultipleThreadsForScanning), true); }
      set { SaveSetting(nameof(UseMultipleThreadsForScanning), value); }
    }

    public bool UseShellIcons
    {
      get { return GetBoolean(nameof(UseShellIcons), true); }
      set { SaveSetting(nameof(UseShellIcons), value); }
    }

    public int ViewMode
    {
      // Returns 1 when no view mode has been saved.
      get { return GetSetting(nameof(ViewMode), 1); }
      set { SaveSetting(nameof(ViewMode), value); }
    }

    public int WakeUpDelay
    {
      get { return GetSetting(nameof(WakeUpDelay), 30); }
      set { SaveSetting(nameof(WakeUpDelay), value); }
    }

    #endregion Properties
  }
}
