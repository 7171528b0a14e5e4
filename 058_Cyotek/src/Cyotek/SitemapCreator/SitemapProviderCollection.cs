/*
 * Exposes one lazily created set of sitemap provider add-ins. The first read of All loads them and
 * lists them in the session, and later reads return that same instance.
 */
using Cyotek.ApplicationServices;

namespace Cyotek.SitemapCreator
{
  public class SitemapProviderCollection : AddinManagerBase<ISitemapProvider>
  {
    #region Static Fields

    private static SitemapProviderCollection _all;

    #endregion

    /// <summary>
    /// Private, so All is the only way to obtain an instance.
    /// </summary>
    private SitemapProviderCollection()
      : base("Sitemap Providers")
    {
    }

    #region  Properties

    public static SitemapProviderCollection All
    {
      get
      {
        if (_all == null)
        {
          _all = new SitemapProviderCollection();
          _all.Load();
          Session.ListPlugins("Sitemap Providers", _all);
        }

        return _all;
      }
    }

    #endregion
  }
}
