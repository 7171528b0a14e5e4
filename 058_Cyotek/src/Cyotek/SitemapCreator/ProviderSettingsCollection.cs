/*
 * Keeps one ProviderSettings per name, keyed by its Name. Looking up a name or type creates and
 * adds an empty entry when none exists, so lookups never return null.
 */
using System.ComponentModel;
using Cyotek.Collections;
using Cyotek.Web.Crawler;

namespace Cyotek.SitemapCreator
{
  public class ProviderSettingsCollection : ObservableKeyedCollection<string, ProviderSettings>
  {
    #region Fields

    private SitemapCreatorProject _project;

    #endregion

    public ProviderSettingsCollection(SitemapCreatorProject project) : this()
    {
      this.Project = project;
    }

    protected ProviderSettingsCollection()
    {
    }

    #region  Properties

    public SitemapCreatorProject Project
    {
      get { return _project; }
      protected set { _project = value; }
    }

    public ProviderSettings this[string name]
    {
      get
      {
        ProviderSettings settings;

        if (!this.TryGetValue(name, out settings))
        {
          // Reading an unknown name adds an entry as a side effect, which grows the collection.
          settings = new ProviderSettings { Name = name };
          this.Add(settings);
        }

        return settings;
      }
    }

    public ProviderSettings this[System.Type type]
    {
      // Uses the type's FullName, so callers passing a type and callers passing that string share
      // one entry.
      get { return this[type.FullName]; }
    }

    #endregion

    #region Methods

    protected override string GetKeyForItem(ProviderSettings item)
    {
      return item.Name;
    }

    protected override void OnItemPropertyChanged(PropertyChangedEventArgs<ProviderSettings> e)
    {
      base.OnItemPropertyChanged(e);
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);
    }

    #endregion
  }
}
