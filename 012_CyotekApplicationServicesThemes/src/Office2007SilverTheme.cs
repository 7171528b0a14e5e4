/*
 * Declares the silver Office 2007 theme by passing the Silver scheme to the shared base class.
 */
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Themes
{
  [Theme("Office 2007 Silver")]
  public class Office2007SilverTheme : Office2007ThemeBase
  {
    public Office2007SilverTheme()
      : base(Office2007Theme.Silver)
    {
    }
  }
}
