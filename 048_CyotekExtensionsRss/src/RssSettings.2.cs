/*
 * Exposes three typed RSS options kept in an injected application settings store, reading each one
 * with a default and writing it back as soon as it is set.
 */
using Cyotek.ApplicationServices;

namespace Cyotek.Extensions.Rss
{
  internal sealed class RssSettings
  {
    #region Fields

    private readonly IApplicationSettings _settings;

    #endregion

    #region Constructors

    public RssSettings(IApplicationSettings settings)
    {
      _settings = settings;
    }

    #endregion

    #region Properties

    public bool AutomaticUpdateCheck
    {
      get { return _settings.GetBoolean("AutomaticUpdate", true); }
      set { _settings.SaveSetting("AutomaticUpdate", value); }
    }

    public System.DateTime LastUpdateCheck
    {
      // The date is stored as the 64-bit value from ToBinary, so FromBinary restores both the
      // ticks and the DateTimeKind.
      get { return System.DateTime.FromBinary(_settings.GetInt64("LastUpdateCheck")); }
      set { _settings.SaveSetting("LastUpdateCheck", value.ToBinary()); }
    }

    public int MaxFeedItems
    {
      get { return _settings.GetInt32("MaxFeedItems", 20); }
      set { _settings.SaveSetting("MaxFeedItems", value); }
    }

    #endregion
  }
}
