/*
 * Command that switches a Cyotek ListView to the SmallIcon view, named "viewSmallIcons" by
 * default. The protected constructor lets subclasses choose another name and sets the icon and
 * accelerator.
 */
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class ListViewViewSmallIconsCommand : ListViewViewCommand
  {
    #region  Constructors 

    public ListViewViewSmallIconsCommand(Cyotek.Windows.Forms.ListView viewControl)
      : this("viewSmallIcons", viewControl)
    {
    }

    protected ListViewViewSmallIconsCommand(string name, Cyotek.Windows.Forms.ListView viewControl)
      : base(name, viewControl, View.SmallIcon)
    {
      this.SmallImageName = "CyotekViewSmallIconsHS";
      this.Accelerator = 'n';
    }

    #endregion
  }
}
