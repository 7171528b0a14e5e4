/*
 * Command that switches a Cyotek ListView to the List view, named "viewListMode" by default. The
 * protected constructor accepts another name and sets the icon and accelerator.
 */
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class ListViewViewListCommand : ListViewViewCommand
  {
    #region  Constructors 

    public ListViewViewListCommand(Cyotek.Windows.Forms.ListView viewControl)
      : this("viewListMode", viewControl)
    {
    }

    protected ListViewViewListCommand(string name, Cyotek.Windows.Forms.ListView viewControl)
      : base(name, viewControl, View.List)
    {
      this.SmallImageName = "CyotekViewList";
      this.Accelerator = 'l';
    }

    #endregion
  }
}
