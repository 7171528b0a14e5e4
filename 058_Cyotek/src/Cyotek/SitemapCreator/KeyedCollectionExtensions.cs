/*
 * Adds dictionary-style lookups to KeyedCollection. ContainsKey forwards to Contains. TryGetValue
 * checks the key before indexing, so a missing key yields false and default(TItem) rather than an
 * indexer exception.
 */
using System.Collections.ObjectModel;

namespace Cyotek.SitemapCreator
{
  /// <summary>
  /// TryGetValue and ContainsKey for keyed collections (.NET Framework's KeyedCollection has neither).
  /// </summary>
  internal static class KeyedCollectionExtensions
  {
    #region Static Methods

    public static bool ContainsKey<TKey, TItem>(this KeyedCollection<TKey, TItem> collection, TKey key)
    {
      return collection.Contains(key);
    }

    public static bool TryGetValue<TKey, TItem>(this KeyedCollection<TKey, TItem> collection, TKey key, out TItem item)
    {
      bool result;

      result = collection.Contains(key);
      item = result ? collection[key] : default(TItem);

      return result;
    }

    #endregion
  }
}
