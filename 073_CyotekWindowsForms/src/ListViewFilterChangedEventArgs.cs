/*
 * Immutable event data holding one integer item index, fixed at construction.
 */
using System;

namespace Cyotek.Windows.Forms
{
  public class ListViewFilterChangedEventArgs : EventArgs
  {
    #region  Fields

    private readonly int _item;

    #endregion

    #region  Constructors

    public ListViewFilterChangedEventArgs(int item)
    {
      _item = item;
    }

    #endregion

    #region  Properties

    public int Item => _item;

    #endregion
  }
}
