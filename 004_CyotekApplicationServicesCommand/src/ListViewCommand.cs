/*
 * Non-generic form of ListViewCommand whose item type is fixed to the standard ListViewItem.
 */
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Commands
{
  public abstract class ListViewCommand : ListViewCommand<ListViewItem>
  {
    protected ListViewCommand(string name, ListView control, ContextBehaviours behaviour)
      : base(name, control, behaviour)
    {
    }
  }
}
