/*
 * Image combo item extended with two plain values, BeginGroup and ShortcutKeys. They are stored
 * without validation or change notification.
 */
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices
{
  public class CommandDropDownItem : ImageComboItem
  {
    #region Fields

    private bool _beginGroup;

    private Keys _shortcutKeys;

    #endregion

    #region Properties

    public bool BeginGroup
    {
      get { return this._beginGroup; }
      set { this._beginGroup = value; }
    }

    public Keys ShortcutKeys
    {
      get { return this._shortcutKeys; }
      set { this._shortcutKeys = value; }
    }

    #endregion
  }
}
