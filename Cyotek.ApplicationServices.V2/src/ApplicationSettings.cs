/*
 * Exposes a settings key whose overridden key operations (reads, writes, deletes, sub keys and
 * enumeration) are passed to a wrapped store key. The typed properties turn named values into
 * options with fixed defaults. Getters call the typed helpers inherited from SettingsKey with a
 * value name and a default, and setters call the SaveSetting overrides, which reach the store. The
 * browser, document style, help and language setters also raise a matching changed event after the
 * value is written. Sub keys come back wrapped in a new ApplicationSettings, so the same
 * forwarding carries down the key tree.
 */
using System;
using System.Drawing;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// The application settings over a settings store: every value is read from and written to the
  /// store, and the typed properties are the shared options of all applications.
  /// </summary>
  public class ApplicationSettings : SettingsKey, IApplicationSettings
  {
    #region Fields

    /// <summary>
    /// The wrapped key every override forwards to; it is set once and is never null, because the
    /// constructor throws on null.
    /// </summary>
    private readonly SettingsKey _store;

    #endregion

    #region Constructors

    public ApplicationSettings(SettingsKey store)
    {
      _store = store ?? throw new ArgumentNullException(nameof(store));
    }

    #endregion

    #region Events

    /// <summary>
    /// These four events are raised by their property setters on every assignment, after the value
    /// is saved, even when the new value equals the stored one; handlers receive EventArgs.Empty.
    /// </summary>
    public event EventHandler BrowserPreferenceChanged;

    public event EventHandler DocumentStyleChanged;

    public event EventHandler HelpPreferenceChanged;

    public event EventHandler LanguageChanged;

    #endregion

    #region Properties

    public LaunchUriOption BrowserPreference
    {
      // ExternalBrowser is the default passed for this name, so it is what a store without the
      // value yields.
      get { return this.GetEnum("BrowserPreference", LaunchUriOption.ExternalBrowser); }
      set { this.SaveEnum("BrowserPreference", value, this.BrowserPreferenceChanged); }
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

    public DocumentStyle DocumentStyle
    {
      // default(DocumentStyle) is the enum's zero value; HelpPreference uses its own zero value
      // the same way.
      get { return this.GetEnum("DocumentStyle", default(DocumentStyle)); }
      set { this.SaveEnum("DocumentStyle", value, this.DocumentStyleChanged); }
    }

    public bool EnableCeip
    {
      get { return this.GetBoolean("EnableCeip", false); }
      set { this.SaveSetting("EnableCeip", value); }
    }

    public Font FixedFont
    {
      get { return this.GetFont("FixedFont", DefaultFixedFont); }
      set { this.SaveSetting("FixedFont", value); }
    }

    public bool HasCeipAgreementBeenShown
    {
      get { return this.GetBoolean("HasCeipAgreementBeenShown", false); }
      set { this.SaveSetting("HasCeipAgreementBeenShown", value); }
    }

    public HelpPreference HelpPreference
    {
      get { return this.GetEnum("HelpPreference", default(HelpPreference)); }
      set { this.SaveEnum("HelpPreference", value, this.HelpPreferenceChanged); }
    }

    public string Language
    {
      // English by default, as in generation A (the language file of the folder "en").
      get { return this.GetString("Language", "en"); }
      set
      {
        this.SaveSetting("Language", value);
        // Raised only after the save, so a handler that reads Language sees the new value.
        this.LanguageChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    public string LastOpened
    {
      get { return this.GetString("LastOpened", string.Empty); }
      set { this.SaveSetting("LastOpened", value); }
    }

    public DateTime LastUpdateCheck
    {
      // DateTime.MinValue is the default passed, a time earlier than any real check.
      get { return this.GetValue("LastUpdateCheck", DateTime.MinValue); }
      set { this.SaveSetting("LastUpdateCheck", value); }
    }

    public int MaximumBackups
    {
      get { return this.GetInt32("MaximumBackups", 1); }
      set { this.SaveSetting("MaximumBackups", value); }
    }

    public int MaximumRecentItems
    {
      get { return this.GetInt32("MaximumRecentItems", 24); }
      set { this.SaveSetting("MaximumRecentItems", value); }
    }

    public int MaximumWindows
    {
      get { return this.GetInt32("MaximumWindows", 0); }
      set { this.SaveSetting("MaximumWindows", value); }
    }

    public override string Name
    {
      // Name and the two counts come from the wrapped key rather than this object, so they always
      // describe the store.
      get { return _store.Name; }
      set { _store.Name = value; }
    }

    public bool SaveBackups
    {
      get { return this.GetBoolean("SaveBackups", false); }
      set { this.SaveSetting("SaveBackups", value); }
    }

    public StartupAction StartupAction
    {
      get { return this.GetEnum("StartupAction", StartupAction.None); }
      // Unlike the other enum options, this one is saved through SaveSetting directly, so
      // assigning it raises no event.
      set { this.SaveSetting("StartupAction", value); }
    }

    public override int SubKeyCount => _store.SubKeyCount;

    public int UpdateCheckFrequency
    {
      get { return this.GetInt32("UpdateCheckFrequency", 7); }
      set { this.SaveSetting("UpdateCheckFrequency", value); }
    }

    public override int ValueCount => _store.ValueCount;

    public Font WindowFont
    {
      get { return this.GetFont("WindowFont", DefaultWindowFont); }
      set { this.SaveSetting("WindowFont", value); }
    }

    /// <summary>
    /// Gives derived classes the wrapped key itself, which bypasses the overrides of this class.
    /// </summary>
    protected SettingsKey Store => _store;

    #endregion

    #region Methods

    public override void DeleteSubKey(string keyName)
    {
      _store.DeleteSubKey(keyName);
    }

    public override void DeleteValue(string valueName)
    {
      _store.DeleteValue(valueName);
    }

    public byte GetByte(string valueName, byte defaultValue)
    {
      return this.GetValue(valueName, defaultValue);
    }

    public short GetInt16(string valueName, short defaultValue)
    {
      return this.GetValue(valueName, defaultValue);
    }

    public long GetInt64(string valueName, long defaultValue)
    {
      return this.GetValue(valueName, defaultValue);
    }

    public override SettingsKey GetSubKey(string keyName)
    {
      // Each call wraps the store's sub key in a new ApplicationSettings, so two calls for the
      // same name return different objects over the same store key.
      return new ApplicationSettings(_store.GetSubKey(keyName));
    }

    public override string[] GetSubKeyNames()
    {
      return _store.GetSubKeyNames();
    }

    public override object GetValue(string valueName, object defaultValue)
    {
      return _store.GetValue(valueName, defaultValue);
    }

    public object GetValue(string valueName)
    {
      // Passes null as the default, so a missing value gives whatever the store returns for a null
      // default.
      return _store.GetValue(valueName, null);
    }

    public override string[] GetValueNames()
    {
      return _store.GetValueNames();
    }

    public void Reset()
    {
      this.ClearAll();
    }

    public override void Save()
    {
      _store.Save();
    }

    public override void SaveSetting(string valueName, string value)
    {
      _store.SaveSetting(valueName, value);
    }

    public override void SaveSetting(string valueName, object value)
    {
      _store.SaveSetting(valueName, value);
    }

    IApplicationSettings ISettingsKey.GetSubKey(string valueName)
    {
      // The cast holds because GetSubKey always returns an ApplicationSettings, which implements
      // IApplicationSettings.
      return (IApplicationSettings)this.GetSubKey(valueName);
    }

    void ISettingsKey.SaveSetting(string valueName, float value)
    {
      // These explicit numeric overloads go through the generic SaveSetting of the base class
      // rather than straight to the store.
      this.SaveSetting<float>(valueName, value);
    }

    void ISettingsKey.SaveSetting(string valueName, short value)
    {
      this.SaveSetting<short>(valueName, value);
    }

    void ISettingsKey.SaveSetting(string valueName, byte value)
    {
      this.SaveSetting<byte>(valueName, value);
    }

    void ISettingsKey.SaveSetting(string valueName, double value)
    {
      this.SaveSetting<double>(valueName, value);
    }

    void ISettingsKey.SaveSetting(string valueName, long value)
    {
      this.SaveSetting<long>(valueName, value);
    }

    private void SaveEnum<T>(string valueName, T value, EventHandler changed)
    {
      // Saves before raising the event, so handlers read the new value; changed is null when no
      // handler is attached, and then nothing is raised.
      this.SaveSetting(valueName, value);
      changed?.Invoke(this, EventArgs.Empty);
    }

    #endregion
  }
}
