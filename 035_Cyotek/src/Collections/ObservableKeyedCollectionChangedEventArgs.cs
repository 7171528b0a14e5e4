/*
 * Holds the details of one collection change: the ChangeType, the index and the item. The shorter
 * constructors set the index to -1 and the item to default(TValue) when they are not supplied.
 */
using System;

namespace Cyotek.Collections
{
  /// <summary>
  /// Provides arguments for the NotifyCollectionChanged event.
  /// </summary>
  /// <typeparam name="TValue">The type of the processed value.</typeparam>
  /// <see cref="ObservableKeyedCollectionChangedEventArgs{TValue}"/>
  public class ObservableKeyedCollectionChangedEventArgs<TValue> : EventArgs
  {
    #region Instance Fields

    private ChangeType _changeType;

    private int _index;

    private TValue _item;

    #endregion

    #region Constructors

    public ObservableKeyedCollectionChangedEventArgs(ChangeType changeType)
      : this(changeType, default(TValue))
    {
    }

    /// <summary>
    /// There is no position for this change, so Index becomes -1, marking it as unknown.
    /// </summary>
    public ObservableKeyedCollectionChangedEventArgs(ChangeType changeType, TValue item)
      : this(changeType, -1, item)
    {
    }

    /// <summary>
    /// Used when only a position matters, so Item is left at default(TValue).
    /// </summary>
    public ObservableKeyedCollectionChangedEventArgs(ChangeType changeType, int index)
      : this(changeType, index, default(TValue))
    {
    }

    public ObservableKeyedCollectionChangedEventArgs(ChangeType changeType, int index, TValue item)
      : this()
    {
      this.ChangeType = changeType;
      this.Item = item;
      this.Index = index;
    }

    /// <summary>
    /// Lets derived classes create an instance and then set the values through the protected
    /// setters.
    /// </summary>
    protected ObservableKeyedCollectionChangedEventArgs()
    {
    }

    #endregion

    #region Properties

    public ChangeType ChangeType
    {
      get { return _changeType; }
      protected set { _changeType = value; }
    }

    public int Index
    {
      get { return _index; }
      protected set { _index = value; }
    }

    public TValue Item
    {
      get { return _item; }
      protected set { _item = value; }
    }

    #endregion
  }
}
