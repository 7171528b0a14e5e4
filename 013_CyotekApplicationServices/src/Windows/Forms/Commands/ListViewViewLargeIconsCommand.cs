/*
 * Command that switches a Cyotek ListView to the LargeIcon view, named "viewLargeIcons" by
 * default. The protected constructor lets subclasses choose another name and sets the icon and
 * accelerator.
 */
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class ListViewViewLargeIconsCommand : ListViewViewCommand
  {
    #region  Constructors 

    public ListViewViewLargeIconsCommand(Cyotek.Windows.Forms.ListView viewControl)
      : this("viewLargeIcons", viewControl)
    {
    }

    protected ListViewViewLargeIconsCommand(string name, Cyotek.Windows.Forms.ListView viewControl)
      : base(name, viewControl, View.LargeIcon)
    {
      this.SmallImageName = "CyotekViewLargeIcons";
      this.Accelerator = 'r';
    }

    #endregion
  }
}
