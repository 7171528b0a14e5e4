/*
 * Event data that carries the index of a collection change and the affected item.
 */
using System;

namespace Cyotek.Drawing
{
  public class CollectionChangedEventArgs<T> : EventArgs where T : class
  {
    #region Public Constructors

    public CollectionChangedEventArgs(int index, T item)
    {
      this.Index = index;
      this.Item = item;
    }

    #endregion Public Constructors

    #region Protected Constructors

    /// <summary>
    /// Leaves Index at 0 and Item null, so derived classes must fill them through the protected
    /// setters.
    /// </summary>
    protected CollectionChangedEventArgs()
    {
    }

    #endregion Protected Constructors

    #region Public Properties

    public int Index { get; protected set; }

    public T Item { get; protected set; }

    #endregion Public Properties
  }
}
