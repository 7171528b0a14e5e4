/*
 * Auto-loaded command that activates the project editor view, with Ctrl+1 as its shortcut.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.Slicr.ApplicationServices.Views;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
  [AutoLoad]
  public class ViewProjectEditorCommand : ActivateViewCommand
  {
    #region Instance Members

    public ViewProjectEditorCommand()
      : base(ProjectEditorView.ViewName)
    {
      // The leading ampersand makes the first letter of the view name the menu access key.
      this.Text = $"&{ProjectEditorView.ViewName}";
      this.SmallImageName = nameof(Resources.SlicrResources.PhotoScape_16);
      this.ShortcutKeys = Keys.Control | Keys.D1;
      this.ViewName = ProjectEditorView.ViewName;
    }

    #endregion
  }
}
