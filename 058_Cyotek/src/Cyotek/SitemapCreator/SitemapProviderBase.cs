/*
 * Gives sitemap providers shared state for one run. Build or Preview builds the project's Folder
 * tree and stores the creator, project and values for derived code to read. AddResultFileName
 * collects output files, and Files reads them back. A static table, shared by every provider,
 * records the settings editors that providers register.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Cyotek.ApplicationServices;
using Cyotek.Collections.Generic;
using Cyotek.Web.Crawler;

namespace Cyotek.SitemapCreator
{
  public abstract class SitemapProviderBase : AddinBase, ISitemapProvider
  {
    #region Static Fields

    /// <summary>
    /// Static, so every provider instance writes to the same table, keyed by editor type.
    /// </summary>
    private static readonly Dictionary<Type, SettingsCategory> _ordersByTypeId;

    #endregion

    #region Fields

    private SitemapCreator _creator;

    private List<string> _files;

    private SitemapCreatorProject _project;

    private Folder _sitemap;

    private NameValueCollection _values;

    #endregion

    #region  Constructors

    static SitemapProviderBase()
    {
      _ordersByTypeId = new Dictionary<Type, SettingsCategory>();
    }

    #endregion

    #region Properties

    public static IEnumerable<SettingsCategory> RegisteredSettings
    {
      // Returns the dictionary's live Values view rather than a copy.
      get { return _ordersByTypeId.Values; }
    }

    public string[] Files
    {
      // Returns a copy of the list. The list exists only after Build has run, so Files and
      // AddResultFileName depend on Build being called first.
      get { return _files.ToArray(); }
    }

    protected SitemapCreator Creator
    {
      get { return _creator; }
    }

    protected SitemapCreatorProject Project
    {
      get { return _project; }
    }

    protected Folder Sitemap
    {
      get { return _sitemap; }
    }

    protected NameValueCollection Values
    {
      get { return _values; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Builds the specified project.
    /// </summary>
    /// <param name="creator">The creator.</param>
    /// <param name="project">The project.</param>
    /// <param name="values">The values.</param>
    public virtual void Build(SitemapCreator creator, SitemapCreatorProject project, NameValueCollection values)
    {
      Session.IncrementCounter("Build Sitemap", this.GetType());

      _sitemap = new AdvancedSitemapService().Build(project);
      _project = project;
      _values = values;
      _creator = creator;
      // Each Build starts a fresh file list, dropping names collected in an earlier run.
      _files = new List<string>();
    }

    public virtual bool CanBuild(NameValueCollection values)
    {
      return true;
    }

    public virtual bool CanPreview(NameValueCollection values)
    {
      return false;
    }

    public virtual ProviderOutput Preview(SitemapCreator creator, SitemapCreatorProject project, NameValueCollection values)
    {
      // Sets the same context as Build but does not increment the counter or reset the file list.
      // The base version returns null, so providers that support preview override it.
      _sitemap = new AdvancedSitemapService().Build(project);
      _project = project;
      _values = values;
      _creator = creator;

      return null;
    }

    protected void AddResultFileName(string fileName)
    {
      _files.Add(fileName);
    }

    /// <summary>
    /// Gets the base folder for final file storage
    /// </summary>
    /// <param name="project">The project.</param>
    /// <returns></returns>
    protected virtual string GetBaseFolder(SitemapCreatorProject project)
    {
      string result;

      // A name with no directory part, such as "site.xml", falls back to the user's Personal
      // folder. "C:\p\site.xml" gives "C:\p".
      if (string.IsNullOrEmpty(project.FileName) || string.IsNullOrEmpty(System.IO.Path.GetDirectoryName(project.FileName)))
      {
        result = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
      }
      else
      {
        result = System.IO.Path.GetDirectoryName(project.FileName);
      }

      return result;
    }

    protected string GetVersionString()
    {
      const string template = "Generated automatically by %1 on {0}\nUsing the SitemapCreator extension {1}/{2}\nFor more information about %1, please visit http://www.cyotek.com/cyotek-sitemap-creator";

      return string.Format(template, DateTime.UtcNow.ToString("f"), AssemblyHelpers.GetProductTitle(true), AssemblyHelpers.GetProductVersion(), AssemblyHelpers.GetAssemblyTitle(this.GetType().Assembly), this.GetType().Assembly.GetName().Version);
    }

    protected void RegisterSettingsEditor(Type type)
    {
      // Registering the same editor type again replaces its entry, which takes this provider's
      // current Title.
      _ordersByTypeId[type] = new SettingsCategory
      {
        EditorType = type,
        Text = this.Title
      };
    }

    #endregion
  }
}
