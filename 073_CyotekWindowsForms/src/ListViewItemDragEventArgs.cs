/*
 * Carries the details of a list-view item drag: the dragged item (stored in the inherited Item
 * property), the item under the pointer, the insertion index and mode, and the pointer
 * coordinates. The public constructor sets every value at once, and the setters are protected, so
 * only derived classes can change them afterwards.
 */
namespace Cyotek.Windows.Forms
{
  #region Using Directives

  using System.Diagnostics.CodeAnalysis;
  using System.Security.Permissions;
  using System.Windows.Forms;

  #endregion

  public class ListViewItemDragEventArgs : CancelListViewItemDragEventArgs
  {
    #region Fields

    private ListViewItem _dropItem;

    private int _insertionIndex;

    private InsertionMode _insertionMode;

    private int _x;

    private int _y;

    #endregion Fields

    #region Constructors

    public ListViewItemDragEventArgs(ListViewItem sourceItem, ListViewItem dropItem, int insertionIndex, InsertionMode insertionMode, int x, int y)
      : this()
    {
      this.Item = sourceItem;
      this.DropItem = dropItem;
      this.X = x;
      this.Y = y;
      this.InsertionIndex = insertionIndex;
      this.InsertionMode = insertionMode;
    }

    /// <summary>
    /// Leaves every field at its default (null drop item, zero index and coordinates) for derived
    /// classes that assign the values themselves.
    /// </summary>
    protected ListViewItemDragEventArgs()
    {
    }

    #endregion Constructors

    #region Properties

    public ListViewItem DropItem
    {
      get { return _dropItem; }
      protected set { _dropItem = value; }
    }

    public int InsertionIndex
    {
      get { return _insertionIndex; }
      protected set { _insertionIndex = value; }
    }

    public InsertionMode InsertionMode
    {
      get { return _insertionMode; }
      protected set { _insertionMode = value; }
    }

    public int X
    {
      get { return _x; }
      protected set { _x = value; }
    }

    public int Y
    {
      get { return _y; }
      protected set { _y = value; }
    }

    #endregion Properties
  }
}
