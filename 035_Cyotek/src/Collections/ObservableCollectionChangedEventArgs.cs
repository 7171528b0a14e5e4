/*
 * Carries the details of one list change: the ChangeType, the affected index and the item. Shorter
 * constructors fill in -1 for the index and default(TValue) for the item, as used for Clear and
 * for deferred notifications that carry only combined flags.
 */
using System;

namespace Cyotek.Collections
{
  /// <summary>
  /// Provides arguments for the CollectionChanged event.
  /// </summary>
  /// <typeparam name="TValue">The type of the processed value.</typeparam>
  public class ObservableCollectionChangedEventArgs<TValue> : EventArgs
  {
    #region Instance Fields

    private ChangeType _changeType;

    private int _index;

    private TValue _item;

    #endregion

    #region Constructors

    public ObservableCollectionChangedEventArgs(ChangeType changeType)
      : this(changeType, default(TValue))
    {
    }

    /// <summary>
    /// No position is known here, so Index is set to -1.
    /// </summary>
    public ObservableCollectionChangedEventArgs(ChangeType changeType, TValue item)
      : this(changeType, -1, item)
    {
    }

    public ObservableCollectionChangedEventArgs(ChangeType changeType, int index)
      : this(changeType, index, default(TValue))
    {
    }

    public ObservableCollectionChangedEventArgs(ChangeType changeType, int index, TValue item)
      : this()
    {
      this.ChangeType = changeType;
      this.Item = item;
      this.Index = index;
    }

    /// <summary>
    /// Leaves all fields at their defaults so that derived classes can set them through the
    /// protected setters.
    /// </summary>
    protected ObservableCollectionChangedEventArgs()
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
