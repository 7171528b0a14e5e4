using System;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Provides data for events that involve changes to a collection.
  /// </summary>
  /// <typeparam name="T">The type of the collection</typeparam>
  public class CollectionChangedEventArgs<T> : EventArgs
    where T : class
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CollectionChangedEventArgs{T}" /> class
    /// </summary>
    /// <param name="index">The index of the item that was modified</param>
    /// <param name="item">The item which was modified</param>
    public CollectionChangedEventArgs(int index, T item)
    {
      // Clear events pass -1 and a null item, so handlers must allow for both.
      this.Index = index;
      this.Item = item;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CollectionChangedEventArgs{T}" /> class
    /// </summary>
    protected CollectionChangedEventArgs()
    {
    }

    #endregion

    /// <summary>
    /// Gets the index of the item that was modified
    /// </summary>
    /// <value>The modified index</value>
    public int Index { get; protected set; }

    /// <summary>
    /// Gets the item which was modified.
    /// </summary>
    /// <value>The item which was modified.</value>
    public T Item { get; protected set; }
  }
}
