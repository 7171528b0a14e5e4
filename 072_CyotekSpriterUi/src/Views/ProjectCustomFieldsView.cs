/*
 * Hosts a CustomFieldsEditor that fills the view and points it at the current project's custom
 * fields. A project change funnels into the reload path, so both cases rebind the editor the same
 * way.
 */
using System.Windows.Forms;

namespace Cyotek.Spriter.Ui.Views
{
  /// <summary>
  /// The custom fields of the current project, added, edited and removed through CustomFieldsEditor.
  /// </summary>
  public class ProjectCustomFieldsView : SpriterViewInterfaceBase
  {
    #region Fields

    private readonly CustomFieldsEditor _editor;

    #endregion

    #region Constructors

    public ProjectCustomFieldsView()
    {
      _editor = new CustomFieldsEditor { Dock = DockStyle.Fill };
      this.Controls.Add(_editor);
    }

    #endregion

    #region Methods

    protected override void OnProjectChanged()
    {
      base.OnProjectChanged();

      this.OnReloadRequested();
    }

    protected override void OnReloadRequested()
    {
      // With no project the editor gets null and is disabled, so nothing can be edited without a
      // project.
      _editor.CustomFields = this.Project?.CustomFields;
      _editor.Enabled = this.Project != null;

      base.OnReloadRequested();
    }

    #endregion
  }
}
