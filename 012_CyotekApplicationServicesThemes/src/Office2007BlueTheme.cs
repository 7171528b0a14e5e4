/*
 * Declares the blue Office 2007 theme by passing the Blue scheme to the shared base class.
 */
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Themes
{
  [Theme("Office 2007 Blue")]
  public class Office2007BlueTheme : Office2007ThemeBase
  {
    public Office2007BlueTheme()
      : base(Office2007Theme.Blue)
    {
    }
  }
}
