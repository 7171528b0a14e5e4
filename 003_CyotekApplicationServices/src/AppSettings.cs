/*
 * Typed application settings stored under the default settings key. Each property reads a named
 * value through the base class getters, with a fallback default, and writes it back through
 * SaveSetting under the same name. Renaming a key string cuts the link to values already stored
 * under the old name. Most booleans default to true, the two fonts fall back to SettingsKey
 * defaults, and dates are stored as text.
 */
using System;
using System.Drawing;
using System.Globalization;

namespace Cyotek.ApplicationServices
{
  public class AppSettings : Settings
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AppSettings" /> class.
    /// </summary>
    public AppSettings()
      : base(SettingsKey.DefaultSettings)
    {
    }

    #endregion

    #region Properties

    public bool AutoOpenLastFile
    {
      get { return this.GetBoolean("AutoOpenLastFile", true); }
      set { this.SaveSetting("AutoOpenLastFile", value); }
    }

    public bool CheckForPreReleaseVersions
    {
      get { return this.GetBoolean("CheckForPreReleaseVersions", false); }
      set { this.SaveSetting("CheckForPreReleaseVersions", value); }
    }

    public bool CheckForUpdates
    {
      get { return this.GetBoolean("CheckForUpdates", true); }
      set { this.SaveSetting("CheckForUpdates", value); }
    }

    public bool EnableCeip
    {
      get { return this.GetBoolean("EnableCeip", true); }
      set { this.SaveSetting("EnableCeip", value); }
    }

    public bool FirstRun
    {
      get { return this.GetBoolean("FirstRun", true); }
      set { this.SaveSetting("FirstRun", value); }
    }

    public Font FixedFont
    {
      // This is stored under "FixedFontInfo", not "FixedFont", and WindowFont likewise uses
      // "FontInfo".
      get { return this.GetFont("FixedFontInfo", SettingsKey.DefaultFixedFont); }
      set { this.SaveSetting("FixedFontInfo", value); }
    }

    public bool HasCeipAgreementBeenShown
    {
      get { return this.GetBoolean("HasCeipAgreementBeenShown", false); }
      set { this.SaveSetting("HasCeipAgreementBeenShown", value); }
    }

    public string Language
    {
      // The default culture name is "en" (Mono has no "en-EN" culture).
      get { return this.GetString("Language", "en"); }
      set { this.SaveSetting("Language", value); }
    }

    public string LastOpenedFile
    {
      // A null default means nothing has been saved yet.
      get { return this.GetString("LastOpenedFile", null); }
      set { this.SaveSetting("LastOpenedFile", value); }
    }

    public DateTime LastUpdateCheck
    {
      get
      {
        long value;

        // The stored value is the ToBinary long written as text. A missing entry reads as "0", and
        // FromBinary(0) gives tick 0 with unspecified kind, which equals DateTime.MinValue.
        // Unparsable text also gives MinValue, so callers see the same result in both cases.
        return long.TryParse(this.GetString("LastUpdateCheck", "0"), out value) ? DateTime.FromBinary(value) : DateTime.MinValue;
      }
      // Invariant culture fixes the number's text format. ToBinary also keeps the DateTime kind,
      // so a local time reads back as local.
      set { this.SaveSetting("LastUpdateCheck", value.ToBinary().ToString(CultureInfo.InvariantCulture)); }
    }

    public string LastUsedFilePath
    {
      // This defaults to the user's Personal (documents) folder when nothing has been saved.
      get { return this.GetSetting("LastUsedFilePath", Environment.GetFolderPath(Environment.SpecialFolder.Personal)); }
      set { this.SaveSetting("LastUsedFilePath", value); }
    }

    public int MaximumBackups
    {
      // Three backups are kept by default, and MaximumMruEntries below defaults to 24.
      get { return this.GetSetting("MaximumBackups", 3); }
      set { this.SaveSetting("MaximumBackups", value); }
    }

    public int MaximumMruEntries
    {
      get { return this.GetSetting("MaximumMruEntries", 24); }
      set { this.SaveSetting("MaximumMruEntries", value); }
    }

    public bool PlaySounds
    {
      get { return this.GetSetting("PlaySounds", true); }
      set { this.SaveSetting("PlaySounds", value); }
    }

    public bool SaveBackups
    {
      get { return this.GetSetting("SaveBackups", true); }
      set { this.SaveSetting("SaveBackups", value); }
    }

    public bool ShowSplashScreen
    {
      get { return GetBoolean("ShowSplashScreen", true); }
      set { this.SaveSetting("ShowSplashScreen", value); }
    }

    public bool ShowStandardToolBar
    {
      get { return this.GetSetting("ShowStandardToolBar", true); }
      set { this.SaveSetting("ShowStandardToolBar", value); }
    }

    public bool ShowStatusBar
    {
      get { return this.GetSetting("ShowStatusBar", true); }
      set { this.SaveSetting("ShowStatusBar", value); }
    }

    public bool AlwaysOnTop
    {
      // The key name itself comes from SettingsKey.DefaultAlwaysOnTop rather than from a literal
      // string.
      get { return this.GetSetting(SettingsKey.DefaultAlwaysOnTop, false); }
      set { this.SaveSetting(SettingsKey.DefaultAlwaysOnTop, value); }
    }

    public string TempPath
    {
      // Null means nothing has been saved, and Theme treats null the same way.
      get { return this.GetString("TempPath", null); }
      set { this.SaveSetting("TempPath", value); }
    }

    public string Theme
    {
      get { return this.GetString("Theme", null); }
      set { this.SaveSetting("Theme", value); }
    }

    public Font WindowFont
    {
      get { return this.GetFont("FontInfo", SettingsKey.DefaultWindowFont); }
      set { this.SaveSetting("FontInfo", value); }
    }

    #endregion
  }
}
