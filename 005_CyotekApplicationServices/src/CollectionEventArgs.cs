using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Provides event arguments for a collection event.
  /// </summary>
  /// <typeparam name="T">The type of the item.</typeparam>
  public class CollectionEventArgs<T> : EventArgs
  {
    #region Instance Fields

    private ChangeType _changeType;

    /// <summary>
    /// Is default for T when the change is a Clear, because a clear has no single affected item.
    /// </summary>
    private T _item;

    #endregion Instance Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CollectionEventArgs{T}"/> class with the specified item and change type.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="changeType">Type of the change.</param>
    public CollectionEventArgs(T item, ChangeType changeType)
    {
      // The assignments go through the protected setters, so a derived class can also fill these
      // values after construction.
      this.Item = item;
      this.ChangeType = changeType;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CollectionEventArgs{T}"/> class.
    /// </summary>
    protected CollectionEventArgs()
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the type of the change.
    /// </summary>
    public ChangeType ChangeType
    {
      get { return this._changeType; }
      // The setter is protected, so handlers can only read the change type; only this class and
      // subclasses can set it.
      protected set { this._changeType = value; }
    }

    /// <summary>
    /// Gets the item that has changed.
    /// </summary>
    public T Item
    {
      get { return this._item; }
      protected set { this._item = value; }
    }
    #endregion Properties
  }
}
