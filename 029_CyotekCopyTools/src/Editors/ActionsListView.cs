/*
 * Shows a collection of file operations as rows of a virtual list view. Bind stores the collection
 * and sets the row count, and the list view then calls OnRetrieveVirtualItem for each row it needs
 * to show. The Selected properties map the selected row indices back to operations in that same
 * collection. The three draw overrides hand all painting back to the default renderer.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Cyotek.CopyTools.Editors
{
  /// <summary>
  /// Virtual list of the operations a profile run would perform (used by PreviewProfileForm; missing from the
  /// part): operation, source, destination, size and reason columns.
  /// </summary>
  [ToolboxItem(false)]
  public class ActionsListView : Cyotek.Windows.Forms.ListView
  {
    #region Fields

    /// <summary>
    /// Null while nothing is bound. Bind sets VirtualListSize from its count, so row indexes are
    /// only valid against this collection as it was at that time.
    /// </summary>
    private FileOperationCollection _operations;

    #endregion

    #region Constructors

    public ActionsListView()
    {
      // The column order must match the order of the texts built in OnRetrieveVirtualItem.
      this.Columns.Add("Operation", 80);
      this.Columns.Add("Source", 250);
      this.Columns.Add("Destination", 250);
      this.Columns.Add("Size", 80, HorizontalAlignment.Right);
      this.Columns.Add("Reason", 80);
    }

    #endregion

    #region Properties

    [Browsable(false)]
    public IEnumerable<FileOperation> SelectedActions => this.GetSelected();

    [Browsable(false)]
    public IEnumerable<string> SelectedDestinationFiles => this.GetSelected().Select(o => o.Destination).Where(p => !string.IsNullOrEmpty(p));

    [Browsable(false)]
    public IEnumerable<string> SelectedSourceFiles => this.GetSelected().Select(o => o.Source).Where(p => !string.IsNullOrEmpty(p));

    #endregion

    #region Methods

    public void Bind(Profile profile, FileOperationCollection operations = null)
    {
      // A null profile unbinds the list even when an operations collection is passed.
      _operations = profile != null ? operations : null;

      // Clearing the selection before resizing stops old indices from pointing past the new count
      // or at different operations.
      this.SelectedIndices.Clear();
      this.VirtualListSize = _operations?.Count ?? 0;
      this.Invalidate();
    }

    protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
    {
      // Setting DrawDefault makes the system draw the header, item or sub-item as usual.
      e.DrawDefault = true;

      base.OnDrawColumnHeader(e);
    }

    protected override void OnDrawItem(DrawListViewItemEventArgs e)
    {
      e.DrawDefault = true;

      base.OnDrawItem(e);
    }

    protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
    {
      e.DrawDefault = true;

      base.OnDrawSubItem(e);
    }

    protected override void OnRetrieveVirtualItem(RetrieveVirtualItemEventArgs e)
    {
      FileOperation operation;

      // If the collection changes size after Bind, VirtualListSize is not updated until Bind runs
      // again.
      operation = _operations[e.ItemIndex];

      // The image key is "Operation" followed by the operation's enum name.
      e.Item = new ListViewItem(new[] { operation.Operation.ToString(), operation.Source, operation.Destination, operation.Size.ToString(), operation.Reason.ToString() }, "Operation" + operation.Operation);

      base.OnRetrieveVirtualItem(e);
    }

    private IEnumerable<FileOperation> GetSelected()
    {
      // ToList takes a copy of the selection, so a later Bind or selection change does not alter a
      // result already returned.
      return _operations == null ? Enumerable.Empty<FileOperation>() : this.SelectedIndices.Cast<int>().Select(i => _operations[i]).ToList();
    }

    #endregion
  }
}
