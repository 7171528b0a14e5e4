using System.Drawing;
using System.Windows.Forms;
using Cyotek.Slicr.Ui;

namespace Cyotek.Slicr.ApplicationServices.Views
{
  /// <summary>
  /// Shows the segments and slices of the active project in a tree; the node chosen becomes the
  /// application's selection and a right click opens its "Project Explorer" context menu.
  /// </summary>
  public class ProjectExplorerView : SlicrViewInterfaceBase
  {
    #region Fields

    private readonly ProjectExplorerTreeView _treeView;

    #endregion

    #region Constructors

    public ProjectExplorerView()
    {
      _treeView = new ProjectExplorerTreeView { Dock = DockStyle.Fill, HideSelection = false };
      _treeView.SegmentSelected += this.TreeViewSegmentSelectedHandler;
      _treeView.SliceSelected += this.TreeViewSliceSelectedHandler;
      _treeView.NodeContextClick += this.TreeViewNodeContextClickHandler;

      this.Controls.Add(_treeView);
    }

    #endregion

    #region Methods

    protected override void OnReloadRequested()
    {
      _treeView.Project = this.Project;
    }

    private void TreeViewNodeContextClickHandler(object sender, TreeViewEventArgs e)
    {
      string name;

      switch (_treeView.GetItem(e.Node))
      {
        case Segment _:
          name = "Project Explorer/Segment";
          break;
        case Slice _:
          name = "Project Explorer/Slice";
          break;
        default:
          name = null;
          break;
      }

      if (name != null)
      {
        this.Application.ContextMenus[name].Show(_treeView, new Point(e.Node.Bounds.Left, e.Node.Bounds.Bottom));
      }
    }

    private void TreeViewSegmentSelectedHandler(object sender, SegmentEventArgs e)
    {
      // the commands act on a selected segment before a selected slice
      this.Application.SelectedSlice = null;
      this.Application.SelectedSegment = e.Segment;
    }

    private void TreeViewSliceSelectedHandler(object sender, SliceEventArgs e)
    {
      this.Application.SelectedSegment = null;
      this.Application.SelectedSlice = e.Slice;
    }

    #endregion
  }
}
