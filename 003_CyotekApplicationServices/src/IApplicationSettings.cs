/*
 * Declares the application's persisted preferences as typed properties. It builds on ISettingsKey,
 * so the same object can also read and write raw named values, and on INotifyPropertyChanged for
 * change notification. Save persists the current values.
 */
using System;
#region

using System.Drawing;

using System.ComponentModel;

#endregion

namespace Cyotek.ApplicationServices
{
  public interface IApplicationSettings : ISettingsKey, INotifyPropertyChanged
  {
    #region  Events

    /// <summary>
    /// Browser preference, document style, help preference and language are the only preferences
    /// given their own change events here. The other preferences have no dedicated event in this
    /// interface.
    /// </summary>
    event EventHandler BrowserPreferenceChanged;

    event EventHandler DocumentStyleChanged;

    event EventHandler HelpPreferenceChanged;

    event EventHandler LanguageChanged;

    #endregion

    #region  Properties

    LaunchUriOption BrowserPreference { get; set; }

    bool CheckForPreReleaseVersions { get; set; }

    bool CheckForUpdates { get; set; }

    DocumentStyle DocumentStyle { get; set; }

    bool EnableCeip { get; set; }

    Font FixedFont { get; set; }

    bool HasCeipAgreementBeenShown { get; set; }

    HelpPreference HelpPreference { get; set; }

    string Language { get; set; }

    string LastOpened { get; set; }

    DateTime LastUpdateCheck { get; set; }

    int MaximumBackups { get; set; }

    int MaximumRecentItems { get; set; }

    int MaximumWindows { get; set; }

    bool SaveBackups { get; set; }

    StartupAction StartupAction { get; set; }

    int UpdateCheckFrequency { get; set; }

    Font WindowFont { get; set; }
    #endregion

    #region  Methods

    void Save();

    #endregion
  }
}
