/*
 * Maps MIME types, case-insensitively, to crawler types that implement IDocumentCrawler and are
 * not abstract, and builds Registry snapshots holding one live crawler instance per mapping. Types
 * are added with Register, and CreateRegistry must come after registration, because a Registry
 * copies the mappings that exist when it is constructed. Each crawler in a Registry is initialized
 * with the owning WebCrawler and with that Registry. Disposing a Registry disposes its crawlers
 * and empties it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Cyotek.Web.Crawler
{
  public sealed class CrawlerRegistry : IEnumerable<KeyValuePair<string, Type>>
  {
    #region Fields

    private readonly WebCrawler _crawler;

    private readonly IDictionary<string, Type> _mimeTypes;

    #endregion

    #region Constructors

    public CrawlerRegistry(WebCrawler crawler)
    {
      // Keys compare with InvariantCultureIgnoreCase, so "Text/HTML" and "text/html" are one key.
      _mimeTypes = new Dictionary<string, Type>(StringComparer.InvariantCultureIgnoreCase);
      _crawler = crawler;
    }

    #endregion

    #region Methods

    public bool ContainsKey(string mimeType)
    {
      return _mimeTypes.ContainsKey(mimeType);
    }

    public Registry CreateRegistry()
    {
      return new Registry(this);
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException when the MIME type is already registered, including
    /// under a different letter case, so a mapping cannot be replaced once it is added.
    /// </summary>
    public void Register(string mimeType, Type type)
    {
      if (string.IsNullOrEmpty(mimeType))
      {
        throw new ArgumentNullException(nameof(mimeType));
      }

      if (type == null)
      {
        throw new ArgumentNullException(nameof(type));
      }

      // The type checks run at registration so that CreateRegistry can later cast every instance
      // to IDocumentCrawler; the abstract check stops Activator.CreateInstance from failing later.
      if (!type.IsAssignableTo<IDocumentCrawler>())
      {
        throw new ArgumentException(Resources.Strings.Exception_MustBeCrawlerOfType, nameof(type));
      }

      if (type.IsAbstract)
      {
        throw new ArgumentException(Resources.Strings.Exception_CrawlerCannotBeAbstract, nameof(type));
      }

      _mimeTypes.Add(mimeType, type);
    }

    public bool TryGetRegistration(string mimeType, out Type value)
    {
      return _mimeTypes.TryGetValue(mimeType, out value);
    }

    #endregion

    #region IEnumerable

    public IEnumerator<KeyValuePair<string, Type>> GetEnumerator()
    {
      return _mimeTypes.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #endregion

    #region Class

    /// <summary>
    /// A per-use set of crawler instances, keyed by the same case-insensitive MIME types as its
    /// owner.
    /// </summary>
    public sealed class Registry : IEnumerable<IDocumentCrawler>, IDisposable
    {
      #region Fields

      private readonly IDictionary<string, IDocumentCrawler> _mimeTypes;

      #endregion

      #region Constructors

      internal Registry(CrawlerRegistry owner)
      {
        IDocumentCrawler crawler;

        _mimeTypes = new Dictionary<string, IDocumentCrawler>(StringComparer.InvariantCultureIgnoreCase);

        // Activator.CreateInstance(Type) needs a public parameterless constructor on each
        // registered type.
        foreach (KeyValuePair<string, Type> mimeType in owner)
        {
          crawler = (IDocumentCrawler)Activator.CreateInstance(mimeType.Value);
          // The crawler is added before Initialize runs, so a crawler that looks at this Registry
          // during Initialize already finds itself in it.
          _mimeTypes.Add(mimeType.Key, crawler);
          crawler.Initialize(owner._crawler, this);
        }
      }

      /// <summary>
      /// The finalizer path only sets IsDisposed; crawlers are disposed only by an explicit Dispose
      /// call.
      /// </summary>
      ~Registry()
      {
        Dispose(false);
      }

      #endregion

      #region Properties

      [Browsable(false)]
      public bool IsDisposed { get; private set; }

      /// <summary>
      /// Throws KeyNotFoundException for an unknown type, and for every type after Dispose, because
      /// Dispose empties the dictionary.
      /// </summary>
      public IDocumentCrawler this[string mimeType] => _mimeTypes[mimeType];

      #endregion

      #region Methods

      public bool ContainsKey(string mimeType)
      {
        return _mimeTypes.ContainsKey(mimeType);
      }

      public bool TryGetValue(string mimeType, out IDocumentCrawler value)
      {
        return _mimeTypes.TryGetValue(mimeType, out value);
      }

      private void Dispose(bool disposing)
      {
        if (!this.IsDisposed)
        {
          if (disposing)
          {
            foreach (KeyValuePair<string, IDocumentCrawler> keyValuePair in _mimeTypes)
            {
              keyValuePair.Value.Dispose();
            }

            // After clearing, enumeration yields nothing and lookups fail; repeat calls do nothing
            // because IsDisposed is already set.
            _mimeTypes.Clear();
          }

          this.IsDisposed = true;
        }
      }

      #endregion

      #region IDisposable

      public void Dispose()
      {
        Dispose(true);
        GC.SuppressFinalize(this);
      }

      #endregion

      #region IEnumerable

      public IEnumerator<IDocumentCrawler> GetEnumerator()
      {
        return _mimeTypes.Values.GetEnumerator();
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return GetEnumerator();
      }

      #endregion
    }

    #endregion
  }
}
