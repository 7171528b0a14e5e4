/*
 * Command that switches a Cyotek ListView to the Tile view, named "viewTiles" by default. The
 * protected constructor lets subclasses choose another name and sets the icon and accelerator.
 */
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class ListViewViewTilesCommand : ListViewViewCommand
  {
    #region  Constructors 

    public ListViewViewTilesCommand(Cyotek.Windows.Forms.ListView viewControl)
      : this("viewTiles", viewControl)
    {
    }

    protected ListViewViewTilesCommand(string name, Cyotek.Windows.Forms.ListView viewControl)
      : base(name, viewControl, View.Tile)
    {
      this.SmallImageName = "CyotekViewTilesHS";
      this.Accelerator = 's';
    }

    #endregion
  }
}
