/*
 * Holds two settings, a clear flag and a user data folder path, in plain fields behind
 * pass-through properties; nothing here validates or acts on them.
 */
namespace Cyotek.Web.Crawler.Embedded
{
  public class WebView2EmbeddedBrowserOptions
  {
    #region Fields

    private bool _autoClear;

    /// <summary>
    /// Stays null until set, and no check is made that the path exists.
    /// </summary>
    private string _userDataFolder;

    #endregion Fields

    #region Properties

    public bool AutoClear
    {
      get
      {
        return this._autoClear;
      }
      set
      {
        this._autoClear = value;
      }
    }

    public string UserDataFolder
    {
      get
      {
        return this._userDataFolder;
      }
      set
      {
        this._userDataFolder = value;
      }
    }

    #endregion Properties
  }
}
