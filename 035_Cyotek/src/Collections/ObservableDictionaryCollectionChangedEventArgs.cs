/*
 * Carries the details of one dictionary change: the ChangeType, plus the key and item involved.
 * The single-argument constructor leaves both the key and the item at their defaults, which suits
 * Clear and the combined flags raised for deferred notifications.
 */
using System;

namespace Cyotek.Collections
{
  public class ObservableDictionaryCollectionChangedEventArgs<TKey, TValue> : EventArgs
  {
    #region Instance Fields

    private ChangeType _changeType;

    private TValue _item;

    private TKey _key;

    #endregion

    #region Constructors

    public ObservableDictionaryCollectionChangedEventArgs(ChangeType changeType)
      : this(changeType, default(TKey), default(TValue))
    {
    }

    public ObservableDictionaryCollectionChangedEventArgs(ChangeType changeType, TKey key, TValue item)
      : this()
    {
      this.ChangeType = changeType;
      this.Item = item;
      this.Key = key;
    }

    /// <summary>
    /// Lets derived classes start empty and fill the values through the protected setters.
    /// </summary>
    protected ObservableDictionaryCollectionChangedEventArgs()
    {
    }

    #endregion

    #region Properties

    public ChangeType ChangeType
    {
      get { return _changeType; }
      protected set { _changeType = value; }
    }

    public TValue Item
    {
      get { return _item; }
      protected set { _item = value; }
    }

    public TKey Key
    {
      get { return _key; }
      protected set { _key = value; }
    }

    #endregion
  }
}
