/*
 * Adds Windows Forms settings to ApplicationSettings: the theme, the status bar, the log size, and
 * each form's bounds and state. Values are stored under keys prefixed with the form's Name. The
 * active theme itself is kept only in memory, and its change event is what other code listens to.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// The settings of a Windows Forms application: the shared options plus the theme, status bar
  /// and the main window's position, size and state.
  /// </summary>
  public class WindowsFormsApplicationSettings : ApplicationSettings, IWindowsFormsApplicationSettings
  {
    #region Fields

    /// <summary>
    /// Not written to the store; ColorTheme is the persisted setting.
    /// </summary>
    private ITheme _activeTheme;

    #endregion

    #region Constructors

    public WindowsFormsApplicationSettings(SettingsKey store)
      : base(store)
    {
    }

    #endregion

    #region Events

    public event EventHandler ActiveThemeChanged;

    #endregion

    #region Properties

    public ITheme ActiveTheme
    {
      get { return _activeTheme; }
      set
      {
        _activeTheme = value;
        // This is raised on every assignment, even when the same theme is set again.
        this.ActiveThemeChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    public string ColorTheme
    {
      get { return this.GetString("ColorTheme", string.Empty); }
      set { this.SaveSetting("ColorTheme", value); }
    }

    public int LogBufferSize
    {
      get { return this.GetInt32("LogBufferSize", 1000); }
      set { this.SaveSetting("LogBufferSize", value); }
    }

    public bool ShowStatusBar
    {
      get { return this.GetBoolean("ShowStatusBar", true); }
      set { this.SaveSetting("ShowStatusBar", value); }
    }

    #endregion

    #region Methods

    public bool LoadWindowMetrics(Form form)
    {
      // Using & instead of && makes both loaders always run. The result is true only when bounds
      // were found and the state is not Normal.
      return this.LoadWindowSize(form) & this.LoadWindowState(form);
    }

    public bool LoadWindowSize(Form form)
    {
      Rectangle bounds;

      // The key comes from the form's Name, for example "MainForm" plus "Bounds"; forms with the
      // same name share these settings.
      bounds = this.GetValue(form.Name + "Bounds", Rectangle.Empty);

      if (!bounds.IsEmpty)
      {
        // Manual start position stops Windows Forms from moving the form away from the restored
        // bounds.
        form.StartPosition = FormStartPosition.Manual;
        form.Bounds = bounds;
      }

      return !bounds.IsEmpty;
    }

    public bool LoadWindowState(Form form)
    {
      FormWindowState state;

      state = this.GetEnum(form.Name + "State", FormWindowState.Normal);

      // A saved Minimized state is not applied, but it still makes the method return true.
      if (state != FormWindowState.Minimized)
      {
        form.WindowState = state;
      }

      return state != FormWindowState.Normal;
    }

    public void SaveWindowMetrics(Form form)
    {
      this.SaveSetting(form.Name + "State", form.WindowState);
      // For a maximized or minimized form, RestoreBounds keeps its normal-size rectangle, which is
      // stored as an invariant string.
      this.SaveSetting(form.Name + "Bounds", TypeDescriptor.GetConverter(typeof(Rectangle)).ConvertToInvariantString(form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds));
    }

    #endregion
  }
}
