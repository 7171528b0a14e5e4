using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Slicr.ApplicationServices.Views
{
  /// <summary>
  /// Shows the active project in a segment editor bound to the application (selection, tool,
  /// settings, status bar and context menus).
  /// </summary>
  public class ProjectEditorView : SlicrViewInterfaceBase
  {
    #region Constants

    public const string ViewName = "Project Editor";

    #endregion

    #region Fields

    private readonly ServicesSegmentEditor _editor;

    #endregion

    #region Constructors

    public ProjectEditorView()
    {
      _editor = new ServicesSegmentEditor { BindToApplicationEvents = true, Dock = DockStyle.Fill };
      _editor.ToolChanged += this.EditorToolChangedHandler;
      this.Controls.Add(_editor);
    }

    #endregion

    #region Properties

    public ServicesSegmentEditor Editor => _editor;

    #endregion

    #region Methods

    protected override void OnInitialize(IViewer view)
    {
      base.OnInitialize(view);

      this.Application.ActiveToolChanged += this.ActiveToolChangedHandler;
      _editor.Tool = this.Application.ActiveTool;
      this.OnProjectChanged();
    }

    protected override void OnProjectChanged()
    {
      base.OnProjectChanged();

      // the editor's bindings need a project, so the last one stays shown until another is set
      if (this.Project != null)
      {
        _editor.Project = this.Project;
        _editor.ZoomToFit();
      }
    }

    protected override void OnProjectPropertyChanged(PropertyChangedEventArgs e)
    {
      base.OnProjectPropertyChanged(e);

      // the editor's own check for image changes compares hidden names, so a new image size
      // (an image loaded after the project was shown) rebinds it here
      if (e.PropertyName == nameof(SlicrProject.Size))
      {
        _editor.BindProject();
        _editor.ZoomToFit();
      }
    }

    private void ActiveToolChangedHandler(object sender, EventArgs e)
    {
      _editor.Tool = this.Application.ActiveTool;
    }

    private void EditorToolChangedHandler(object sender, EventArgs e)
    {
      this.Application.ActiveTool = _editor.Tool;
    }

    #endregion
  }
}
