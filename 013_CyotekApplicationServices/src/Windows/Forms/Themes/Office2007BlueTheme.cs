/*
 * Passes the Blue scheme to the base, which builds its colour table.
 */
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Themes
{
  public class Office2007BlueTheme : Office2007ThemeBase
  {
    #region Constructors

    public Office2007BlueTheme()
      : base(Office2007Theme.Blue)
    {
    }

    #endregion Constructors
  }
}
