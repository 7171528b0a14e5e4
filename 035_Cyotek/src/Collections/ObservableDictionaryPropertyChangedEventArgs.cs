/*
 * Extends PropertyChangedEventArgs<TValue> with the dictionary key of the item whose property
 * changed. ObservableDictionary uses it both to relay item changes and for its general null-named
 * property notification.
 */
namespace Cyotek.Collections
{
  public class ObservableDictionaryPropertyChangedEventArgs<TKey, TValue> : PropertyChangedEventArgs<TValue>
  {
    #region Instance Fields

    private TKey _key;

    #endregion

    #region Constructors

    /// <summary>
    /// The property name and item go to the base class, and only the key is stored here.
    /// </summary>
    public ObservableDictionaryPropertyChangedEventArgs(string propertyName, TKey key, TValue item)
      : base(propertyName, item)
    {
      this.Key = key;
    }

    #endregion

    #region Properties

    public TKey Key
    {
      get { return _key; }
      protected set { _key = value; }
    }

    #endregion
  }
}
