/*
 * Starts in-place label editing of a list view item, using F2 and accelerator 'n' and the
 * RequiresSelection context behaviour.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [Localizable(true)]
  public class ListViewEditCommand : ListViewCommand
  {
    #region Constructors

    public ListViewEditCommand(ListView viewControl)
      : this(CommandNames.ListViewEdit, viewControl)
    {
    }

    /// <summary>
    /// Derived commands can supply their own name here and still get the selection requirement, F2
    /// shortcut and edit image.
    /// </summary>
    protected ListViewEditCommand(string name, ListView viewControl)
      : base(name, viewControl, ContextBehaviours.RequiresSelection)
    {
      this.Accelerator = 'n';
      this.ShortcutKeys = Keys.F2;
      this.SmallImageName = ImageKeys.ImageEditCommand;
    }

    #endregion

    #region Methods

    protected override void Execute(ListViewItem item)
    {
      item.BeginEdit();
    }

    #endregion
  }
}
