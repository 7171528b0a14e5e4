/*
 * Records the outcome of one sitemap build: the provider that ran, whether it succeeded, the files
 * written, any exception and a timestamp. The provider is held both as an object and by name, so a
 * result that only has a name can find its provider later.
 */
using System;

namespace Cyotek.SitemapCreator
{
  public class BuildResult
  {
    #region Fields

    private ISitemapProvider _provider;

    private Exception _exception;

    private string[] _files;

    private string _providerName;

    private bool _success;

    private DateTime _timestamp;

    #endregion Fields

    #region Constructors

    public BuildResult()
    {
    }

    public BuildResult(ISitemapProvider provider)
      : this()
    {
      this.Provider = provider;
    }

    #endregion Constructors

    #region Properties

    public Exception Exception
    {
      get { return _exception; }
      set { _exception = value; }
    }

    public string[] Files
    {
      get { return _files; }
      set { _files = value; }
    }

    public virtual ISitemapProvider Provider
    {
      get
      {
        // The provider is looked up by name in the shared registry on first read and then kept in
        // the field.
        if (_provider == null && !string.IsNullOrEmpty(this.ProviderName))
        {
          _provider = SitemapProviderCollection.All[this.ProviderName];
        }

        return _provider;
      }
      set
      {
        _provider = value;
        // Assigning null clears the name too, so later reads will not look it up again.
        this.ProviderName = value?.Name;
      }
    }

    public string ProviderName
    {
      get { return _providerName; }
      set { _providerName = value; }
    }

    public bool Success
    {
      get { return _success; }
      set { _success = value; }
    }

    public DateTime Timestamp
    {
      get { return _timestamp; }
      set { _timestamp = value; }
    }

    #endregion Properties
  }
}
