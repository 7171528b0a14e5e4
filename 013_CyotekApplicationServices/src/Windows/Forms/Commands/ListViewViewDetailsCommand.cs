/*
 * Command that switches a Cyotek ListView to the Details view, named "viewDetails" by default. The
 * protected constructor lets subclasses choose another name and still get the icon, accelerator
 * and tooltip.
 */
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class ListViewViewDetailsCommand : ListViewViewCommand
  {
    #region  Constructors 

    public ListViewViewDetailsCommand(Cyotek.Windows.Forms.ListView viewControl)
      : this("viewDetails", viewControl)
    {
    }

    protected ListViewViewDetailsCommand(string name, Cyotek.Windows.Forms.ListView viewControl)
      : base(name, viewControl, View.Details)
    {
      this.SmallImageName = "CyotekViewDetailsHS";
      this.Accelerator = 'd';
      this.ToolTipText = "Change to detailed view";
    }

    #endregion
  }
}
