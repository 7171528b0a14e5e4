/*
 * Event data carrying the MenuButtonItem behind a menu click or check change. The public
 * constructor rejects null, while the protected one lets derived types set Item later through its
 * protected setter.
 */
using System;

namespace Cyotek.Windows.Forms
{
  public class MenuButtonEventArgs : EventArgs
  {
    #region Instance Fields

    private MenuButtonItem item;

    #endregion

    #region Constructors

    public MenuButtonEventArgs(MenuButtonItem item)
            : this()
    {
      if (item == null)
      {
        throw new ArgumentNullException(StringTable.bgv(21188));
      }

      this.Item = item;
    }

    protected MenuButtonEventArgs()
    {
    }

    #endregion

    #region Properties

    public MenuButtonItem Item
    {
      get => this.item;
      protected set => this.item = value;
    }

    #endregion
  }
}
