/*
 * Event data naming a sitemap provider, either by instance or by type name alone. When built from
 * an instance, TypeName is taken from its runtime type.
 */
using System;

namespace Cyotek.SitemapCreator
{
  public class SitemapProviderEventArgs : EventArgs
  {
    #region Fields

    private ISitemapProvider _provider;

    private string _typeName;

    #endregion

    public SitemapProviderEventArgs(ISitemapProvider provider)
      : this()
    {
      if (provider == null)
      {
        throw new ArgumentNullException("provider");
      }

      this.Provider = provider;
      // Uses the runtime type, so a derived provider reports its own full name.
      this.TypeName = provider.GetType().FullName;
    }

    public SitemapProviderEventArgs(string typeName)
      : this()
    {
      // An empty string is rejected with the same ArgumentNullException as null. This overload
      // leaves Provider null.
      if (string.IsNullOrEmpty(typeName))
      {
        throw new ArgumentNullException("typeName");
      }

      this.TypeName = typeName;
    }

    protected SitemapProviderEventArgs()
    {
    }

    #region  Properties

    public ISitemapProvider Provider
    {
      get { return _provider; }
      protected set { _provider = value; }
    }

    public string TypeName
    {
      get { return _typeName; }
      protected set { _typeName = value; }
    }

    #endregion
  }
}
