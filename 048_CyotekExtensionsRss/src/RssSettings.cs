/*
 * Wraps the application settings store with typed properties for the RSS extension: the automatic
 * update flag, the last update time and the maximum item count. Nothing is cached, so each getter
 * reads the store and each setter saves straight back to it.
 */
namespace Cyotek.Extensions.Rss
{
  using System.Diagnostics.CodeAnalysis;
  using Cyotek.ApplicationServices;

  [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Same style as other settings classes.")]
  internal sealed class RssSettings
  {
    #region Fields

    private readonly IApplicationSettings _settings;

    #endregion

    #region Constructors

    public RssSettings(IApplicationSettings settings)
    {
      this._settings = settings;
    }

    #endregion

    #region Properties

    public bool AutomaticUpdate
    {
      // Automatic updates count as on unless a false value has been saved under this key.
      get { return this._settings.GetBoolean("Application.Extensions.RssAutomaticUpdateEnabled", true); }
      set { this._settings.SaveSetting("Application.Extensions.RssAutomaticUpdateEnabled", value); }
    }

    public System.DateTime LastUpdated
    {
      // The time is kept as the 64-bit value from DateTime.ToBinary, which also keeps the
      // DateTimeKind, and FromBinary turns it back into the same DateTime.
      get { return System.DateTime.FromBinary(this._settings.GetInt64("Application.Extensions.RssLastUpdateCheck")); }
      set { this._settings.SaveSetting("Application.Extensions.RssLastUpdateCheck", value.ToBinary()); }
    }

    public int MaxItems
    {
      // Falls back to 20 items when the store has no value under this key.
      get { return this._settings.GetInt32("Application.Extensions.RssMaximumItemCount", 20); }
      set { this._settings.SaveSetting("Application.Extensions.RssMaximumItemCount", value); }
    }

    #endregion Properties
  }
}
