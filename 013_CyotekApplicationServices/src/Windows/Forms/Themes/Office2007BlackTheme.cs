/*
 * Passes the Black scheme to the base, which reports it as dark.
 */
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Themes
{
  public class Office2007BlackTheme : Office2007ThemeBase
  {
    #region Constructors

    public Office2007BlackTheme()
      : base(Office2007Theme.Black)
    {
    }

    #endregion Constructors
  }
}
