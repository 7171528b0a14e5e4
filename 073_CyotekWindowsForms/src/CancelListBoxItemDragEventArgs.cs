/*
 * Carries the index of a list box item at the start of a drag; a handler can set Cancel to ask for
 * the drag to be stopped.
 */
using System.ComponentModel;

namespace Cyotek.Windows.Forms
{
  public class CancelListBoxItemDragEventArgs : CancelEventArgs
  {
    #region Constructors

    public CancelListBoxItemDragEventArgs(int dragIndex)
    {
      this.DragIndex = dragIndex;
    }

    #endregion Constructors

    #region Properties

    public int DragIndex { get; }

    #endregion Properties
  }
}
