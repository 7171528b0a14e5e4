using Cyotek.Windows.Forms;
using System.Windows.Forms;
using ListView = System.Windows.Forms.ListView;

namespace Cyotek.ApplicationServices.Commands
{
  /// <summary>
  /// Copies the contents of a ListView to the clipboard.
  /// </summary>
  public class ListViewCopyCommand : ListViewCommand<ListViewItem>
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ListViewCopyCommand"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="control">The control.</param>
    public ListViewCopyCommand(string name, ListView control)
      : base(name, control, ContextBehaviours.RequiresSelection)
    {
      this.SmallImageName = Resources.Resources.Copy_Small.Name;
      this.Text = "C&opy To Clipboard";
    }

    #endregion

    #region Protected Members

    /// <summary>
    /// Executes the this command against the given list view.
    /// </summary>
    /// <param name="listView">The list view.</param>
    protected override void Execute(ListView listView)
    {
      // Replaces the item dispatch in the base class, so the focused or selected items are never
      // passed to Execute(T); the whole selection is copied.
      listView.CopySelectionToClipboard();
    }

    #endregion
  }
}
