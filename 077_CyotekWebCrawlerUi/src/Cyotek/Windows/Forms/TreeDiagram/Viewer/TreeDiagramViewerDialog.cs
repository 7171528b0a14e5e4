/*
 * Wraps a TreeDiagramViewer that fills a dialog opening centred on its parent and kept out of the
 * taskbar.
 */
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.TreeDiagram.Viewer
{
  /// <summary>A sizeable window showing one diagram in a <see cref="TreeDiagramViewer"/>.</summary>
  public class TreeDiagramViewerDialog : Dialog
  {
    #region Constructors

    public TreeDiagramViewerDialog()
    {
      this.Viewer = new TreeDiagramViewer
                    {
                      Dock = DockStyle.Fill
                    };
      this.Controls.Add(this.Viewer);
      this.StartPosition = FormStartPosition.CenterParent;
      this.ShowInTaskbar = false;
    }

    #endregion

    #region Properties

    public TreeDiagram Diagram
    {
      get => this.Viewer.Diagram;
      // Forwards to the viewer, so assigning here also clears its selection and resizes its scroll
      // area.
      set => this.Viewer.Diagram = value;
    }

    public TreeDiagramViewer Viewer { get; }

    #endregion
  }
}
