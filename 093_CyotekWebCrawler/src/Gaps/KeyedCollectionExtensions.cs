using System.Collections.ObjectModel;

namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// TryGetValue for keyed collections (.NET Framework's KeyedCollection has none).
  /// </summary>
  internal static class KeyedCollectionExtensions
  {
    #region Static Methods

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
