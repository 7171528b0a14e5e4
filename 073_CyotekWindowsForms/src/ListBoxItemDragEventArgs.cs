/*
 * Adds the drop target's index to the dragged item's index; ListBox uses the last index when the
 * drop hits no item.
 */
namespace Cyotek.Windows.Forms
{
  public class ListBoxItemDragEventArgs : CancelListBoxItemDragEventArgs
  {
    #region Constructors

    public ListBoxItemDragEventArgs(int dragIndex, int insertionIndex)
      : base(dragIndex)
    {
      this.InsertionIndex = insertionIndex;
    }

    #endregion Constructors

    #region Properties

    public int InsertionIndex { get; }

    #endregion Properties
  }
}
