/*
 * Ties a command to one named application setting. After initialization it calls OnSettingChanged
 * once, then subscribes to the settings' PropertyChanged event. When that event names this
 * setting, ignoring case, it calls OnSettingChanged again and tells the application that settings
 * changed. Dispose unsubscribes before base disposal, and subclasses override OnSettingChanged to
 * pull the value in.
 */
using System;

namespace Cyotek.ApplicationServices.Commands
{
  [AutoLoad]
  public abstract class AppSettingsCommand : CommandBase
  {
    #region Fields

    private readonly string _settingName;

    /// <summary>
    /// Subclasses set this while they copy a stored value into the command, so their change
    /// handlers can tell it apart from a user change.
    /// </summary>
    private bool _isUpdating;

    #endregion

    #region  Constructors

    protected AppSettingsCommand(string name, string settingName)
      : base(name)
    {
      _settingName = settingName;
    }

    #endregion

    #region  Properties

    public string SettingName
    {
      get { return _settingName; }
    }

    protected bool IsUpdating
    {
      get { return _isUpdating; }
      set { _isUpdating = value; }
    }

    #endregion

    #region  Methods

    public override void Dispose()
    {
      ServiceManager serviceManager;
      AppSettings settings;

      serviceManager = ServiceManager.Current;
      // Dispose still works when there is no current ServiceManager or Settings object.
      settings = serviceManager?.Settings;
      if (settings != null)
      {
        settings.PropertyChanged -= settings_PropertyChanged;
      }

      base.Dispose();
    }

    public override void InitializationComplete()
    {
      base.InitializationComplete();

      // The sync runs before subscribing, so the command starts from the stored value.
      OnSettingChanged();
      ServiceManager.Current.Settings.PropertyChanged += settings_PropertyChanged;
    }

    protected virtual void OnSettingChanged()
    {
      // do nothing
    }

    #endregion

    #region Event Delegates

    private void settings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Null or empty property names are ignored, so only a named match such as "theme" against a
      // setting of "Theme" triggers a resync.
      if (!String.IsNullOrEmpty(e.PropertyName))
      {
        if (String.Equals(e.PropertyName, _settingName, StringComparison.OrdinalIgnoreCase))
        {
          OnSettingChanged();
          ServiceManager.Current.Application.NotifySettingsChanged();
        }
      }
    }

    #endregion
  }
}
