/*
 * Carries the list view item at the start of a drag, with Cancel for a handler to stop it. The
 * parameterless constructor leaves Item null.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  public class CancelListViewItemDragEventArgs : CancelEventArgs
  {
    #region Constructors

    public CancelListViewItemDragEventArgs()
    {
    }

    public CancelListViewItemDragEventArgs(ListViewItem item)
    {
      this.Item = item;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// The setter is protected, so only this class and derived classes can change the item after
    /// construction.
    /// </summary>
    public ListViewItem Item { get; protected set; }

    #endregion Properties
  }
}
