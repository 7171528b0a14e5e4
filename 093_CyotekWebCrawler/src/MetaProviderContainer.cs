/*
 * Reports whether any provider in the collection accepts a content type for a given hint, caching
 * each answer per lowercased content type and hint pair. The second Supports overload checks one
 * provider and drives the scan in the first.
 */
using System;
using System.Collections.Generic;
using Cyotek.Collections;

namespace Cyotek.Web.Crawler
{
  public class MetaProviderContainer : Collection<IMetaProvider>
  {
    #region Constructors

    public MetaProviderContainer()
    {
      this._cache = new Dictionary<Tuple<string, MetaProviderHint>, bool>();
    }

    #endregion

    #region Methods

    public bool Supports(string contentType, MetaProviderHint hint)
    {
      // Lowercasing makes casing variants of one content type share a cache entry.
      Tuple<string, MetaProviderHint> key = Tuple.Create(contentType.ToLowerInvariant(), hint);

      if (!this._cache.TryGetValue(key, out bool result))
      {
        IList<IMetaProvider> metaProviders = this.Items;
        int index = 0;

        while (index < metaProviders.Count)
        {
          if (this.Supports(metaProviders[index], contentType, hint))
          {
            result = true;
            break;
          }

          index++;
        }

        // Both true and false answers are stored, so repeat queries skip the scan.
        this._cache.Add(key, result);
      }

      return result;
    }

    public bool Supports(IMetaProvider provider, string contentType, MetaProviderHint hint)
    {
      bool result;

      // The provider must carry every requested hint flag: a provider with flags A|B passes for
      // hint A but fails for A|C.
      if ((provider.Hint & hint) != hint)
      {
        result = false;
      }
      else
      {
        string[] mimeTypes = provider.SupportedMimeTypes;
        int index = 0;

        result = false;

        while (index < mimeTypes.Length)
        {
          // Matching is exact but case-insensitive; an empty SupportedMimeTypes array leaves the
          // result false.
          result = string.Equals(mimeTypes[index], contentType, StringComparison.OrdinalIgnoreCase);

          if (result)
          {
            break;
          }

          index++;
        }
      }

      return result;
    }

    #endregion

    #region Instance Fields

    private readonly Dictionary<Tuple<string, MetaProviderHint>, bool> _cache;

    #endregion
  }
}
