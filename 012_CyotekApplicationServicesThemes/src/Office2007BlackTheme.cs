/*
 * Declares the black Office 2007 theme by passing the Black scheme to the shared base class.
 */
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Themes
{
  [Theme("Office 2007 Black")]
  public class Office2007BlackTheme : Office2007ThemeBase
  {
    public Office2007BlackTheme()
      : base(Office2007Theme.Black)
    {
    }
  }
}
