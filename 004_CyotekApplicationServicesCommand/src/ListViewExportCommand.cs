using Cyotek.Windows.Forms;
using System.Windows.Forms;
using ListView = System.Windows.Forms.ListView;

namespace Cyotek.ApplicationServices.Commands
{
  /// <summary>
  /// Command for exporting the items of a ListView
  /// </summary>
  public class ListViewExportCommand : ListViewCommand<ListViewItem>
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ListViewExportCommand"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="control">The control.</param>
    public ListViewExportCommand(string name, ListView control)
      : base(name, control, ContextBehaviours.AllItems)
    {
      this.SmallImageName = Resources.Resources.Save_Small.Name;
      this.Text = "E&xport...";
    }

    #endregion

    #region Protected Members

    /// <summary>
    /// Executes the this command against the given list view.
    /// </summary>
    /// <param name="listView">The list view.</param>
    protected override void Execute(ListView listView)
    {
      // Exports the list view directly, so the base class item handling and its beeps do not
      // apply.
      listView.Export();
    }

    #endregion
  }
}
