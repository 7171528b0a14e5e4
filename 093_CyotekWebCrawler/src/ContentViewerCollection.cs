using System;
using System.IO;

namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Provides a discoverable collection of content viewers.
  /// </summary>
  public class ContentViewerCollection : Cyotek.PluginManager<IContentViewer>
  {
    #region Static Fields

    /// <summary>
    /// Holds a static instance of <see cref="ContentViewerCollection"/>.
    /// </summary>
    private static ContentViewerCollection _all;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ContentViewerCollection"/> class.
    /// </summary>
    public ContentViewerCollection()
      : base(Cyotek.PluginDiscoveryMode.FileAssemblies)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets a singleton instance that lists all of the document viewers currently found by the application.
    /// </summary>
    public static ContentViewerCollection All
    {
      get
      {
        // The shared list is built on first access. The "Plugins" folder under the application
        // directory is loaded first, then the default discovery.
        if (_all == null)
        {
          _all = new ContentViewerCollection();
          _all.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins"));
          _all.Load();
          Cyotek.AnalyticsHelper.AddTypeNames<IContentViewer>("cyotekdocumentviewer.*\\.dll", _all);
        }

        return _all;
      }
    }

    #endregion
  }
}
