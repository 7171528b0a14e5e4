/*
 * Holds a sitemap project's settings on top of the crawler project: settings for each provider,
 * title replacement rules, a replacement root URI, the read-only overwrite option and the list of
 * build results. Any change to provider settings, whether an item is added or removed or a value
 * inside one changes, is passed on as a PropertyChanged for Providers, so a single handler sees
 * every provider edit. Static helpers check for and load project files through
 * SitemapCreatorProjectLoader. IsProviderCorrectlyConfigured combines the shared provider registry
 * with this project's own settings.
 */
using Cyotek.Collections;
using Cyotek.Data.Nbt;
using Cyotek.Web.Crawler;
using System.IO;

namespace Cyotek.SitemapCreator
{
  public class SitemapCreatorProject : WebCrawlerProject
  {
    #region Constants

    public const int FileFormatSubVersion = 100;

    #endregion Constants

    #region Fields

    private string _fileName;

    private bool _forceReadOnlyOverwrite;

    private ProviderSettingsCollection _providers;

    private string _uriReplacement;

    private TitleReplacementCollection _titleReplacement;
    private BuildResultCollection _results;


    #endregion Fields

    #region Constructors

    public SitemapCreatorProject()
      : base(WebCrawlerFeatureSupport.ExternalRedirectNotSupported | WebCrawlerFeatureSupport.PageRetrievalNotSupported | WebCrawlerFeatureSupport.UseCanonicalUrisNotSupported)
    {
      this.Providers = new ProviderSettingsCollection(this);
      this.BindCollection<TitleReplacementCollection, StringTransform>(ref _titleReplacement, new TitleReplacementCollection());
      this.HonorCanonicalUris = true;
      this.CrawlMode = CrawlMode.Domain;
      _results = new BuildResultCollection();
      // Whatever the assignments above did to the dirty flag, a newly built project starts out as
      // unchanged.
      this.IsDirty = false;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// FileName and Results store the value directly, not through UpdateAssignment as the other
    /// setters do.
    /// </summary>
    public string FileName
    {
      get { return _fileName; }
      set { _fileName = value; }
    }

    public virtual bool ForceReadOnlyOverwrite
    {
      get { return _forceReadOnlyOverwrite; }
      set { this.UpdateAssignment(ref _forceReadOnlyOverwrite, value, "ForceReadOnlyOverwrite"); }
    }

    public ProviderSettingsCollection Providers
    {
      get { return _providers; }
      set
      {
        // Unhooking the old collection before the swap stops a replaced collection from still
        // raising Providers changes on this project.
        if (_providers != null)
        {
          _providers.CollectionChanged -= this.Providers_CollectionChanged;
          _providers.ItemPropertyChanged -= this.HandleProviderPropertyChanged;
        }

        _providers = value;

        if (_providers != null)
        {
          _providers.CollectionChanged += this.Providers_CollectionChanged;
          _providers.ItemPropertyChanged += this.HandleProviderPropertyChanged;
        }
      }
    }

    public BuildResultCollection Results
    {
      get { return _results; }
      set { _results = value; }
    }

    public TitleReplacementCollection TitleReplacement
    {
      get { return _titleReplacement; }
      set { this.UpdateObservableCollectionAssignment<TitleReplacementCollection, StringTransform>(ref _titleReplacement, value, nameof(this.TitleReplacement)); }
    }

    public string UriReplacement
    {
      get { return _uriReplacement; }
      set { this.UpdateAssignment(ref _uriReplacement, value, "UriReplacement"); }
    }

    #endregion Properties

    #region Methods

    public static bool IsProject(string fileName)
    {
      // A file is only treated as a project if it exists and its NBT document name equals this
      // class's full type name.
      return File.Exists(fileName) && NbtDocument.GetDocumentName(fileName) == typeof(SitemapCreatorProject).FullName;
    }

    public static SitemapCreatorProject Read(string fileName)
    {
      SitemapCreatorProjectLoader serializer;

      serializer = new SitemapCreatorProjectLoader();

      return serializer.Read(fileName);
    }

    public static SitemapCreatorProject Read(Stream stream)
    {
      SitemapCreatorProjectLoader serializer;

      serializer = new SitemapCreatorProjectLoader();

      return serializer.Read(stream);
    }

    /// <summary>
    /// Determines whether the specified provider is correctly configured.
    /// </summary>
    /// <returns><see langword="true"/> if the specified provider is correctly configured; otherwise, <see langword="false"/>.</returns>
    public bool IsProviderCorrectlyConfigured(string providerName)
    {
      bool result;
      ISitemapProvider provider;

      provider = SitemapProviderCollection.All[providerName];
      // An unknown provider, one with no settings in this project, or a disabled one is reported
      // as correctly configured. Only an enabled provider has its values checked by CanBuild.
      result = true;

      // ContainsKey is tested before the indexer, so a provider with no stored settings is never
      // read.
      if (provider != null && this.Providers.ContainsKey(providerName) && this.Providers[providerName].Enabled)
      {
        result = provider.CanBuild(this.Providers[providerName].Values);
      }

      return result;
    }

    /// <summary>
    /// Adding or removing provider settings is reported as a change to the Providers property.
    /// </summary>
    private void Providers_CollectionChanged(object sender, ObservableKeyedCollectionChangedEventArgs<ProviderSettings> e)
    {
      this.OnPropertyChanged(nameof(this.Providers));
    }

    /// <summary>
    /// A setting changing inside an existing provider entry raises the same Providers notification
    /// as adding or removing one.
    /// </summary>
    private void HandleProviderPropertyChanged(object sender, PropertyChangedEventArgs<ProviderSettings> e)
    {
      this.OnPropertyChanged(nameof(this.Providers));
    }

    #endregion Methods
  }
}
