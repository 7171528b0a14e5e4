/*
 * Passes the Silver scheme to the base, which builds its colour table.
 */
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Themes
{
  public class Office2007SilverTheme : Office2007ThemeBase
  {
    #region Constructors

    public Office2007SilverTheme()
      : base(Office2007Theme.Silver)
    {
    }

    #endregion Constructors
  }
}
