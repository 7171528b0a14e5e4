using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Contains event information for events add remove items.
  /// </summary>
  public class ListItemEventArgs : EventArgs
  {
    #region Fields

    private int _index;

    private CommandDropDownItem _item;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ListItemEventArgs"/> class.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="index">The index.</param>
    public ListItemEventArgs(CommandDropDownItem item, int index)
    {
      // The index is the item's position at the time of the change, as reported by the collection.
      this.Item = item;
      this.Index = index;
    }

    /// <summary>
    /// Prevents a default instance of the <see cref="ListItemEventArgs"/> class from being created.
    /// </summary>
    protected ListItemEventArgs()
    { }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the index of the item.
    /// </summary>
    public int Index
    {
      get { return _index; }
      protected set { _index = value; }
    }

    /// <summary>
    /// Gets the item.
    /// </summary>
    public CommandDropDownItem Item
    {
      get { return _item; }
      protected set { _item = value; }
    }

    #endregion Properties
  }
}
