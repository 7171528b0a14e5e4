/*
 * Event data for a click on a header filter button, carrying the column index and the button's
 * bounds. Because it derives from CancelEventArgs, a handler can set Cancel.
 */
using System.ComponentModel;
using System.Drawing;

namespace Cyotek.Windows.Forms
{
  public class ListViewFilterButtonClickEventArgs : CancelEventArgs
  {
    #region  Fields

    private Rectangle _buttonBounds;

    private int _headerIndex;

    #endregion

    #region  Constructors

    public ListViewFilterButtonClickEventArgs(int headerIndex, Rectangle buttonBounds)
    {
      this.HeaderIndex = headerIndex;
      this.ButtonBounds = buttonBounds;
    }

    /// <summary>
    /// Leaves both values at their defaults for derived classes, which can fill them through the
    /// protected setters.
    /// </summary>
    protected ListViewFilterButtonClickEventArgs()
    {
    }

    #endregion

    #region  Properties

    public Rectangle ButtonBounds
    {
      get => _buttonBounds;

      protected set
      {
        _buttonBounds = value;
      }
    }

    public int HeaderIndex
    {
      get => _headerIndex;

      protected set
      {
        _headerIndex = value;
      }
    }

    #endregion
  }
}
