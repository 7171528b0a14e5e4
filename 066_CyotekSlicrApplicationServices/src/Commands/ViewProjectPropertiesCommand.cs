/*
 * Auto-loaded command that activates the project properties view, reachable by Ctrl+3 and shown
 * with a document-options icon.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.Slicr.ApplicationServices.Views;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
  [AutoLoad]
  public class ViewProjectPropertiesCommand : ActivateViewCommand
  {
    #region Instance Members

    public ViewProjectPropertiesCommand()
      : base(ProjectPropertiesView.ViewName)
    {
      // The ampersand prefix marks the first letter of the view name as its keyboard access key.
      this.Text = $"&{ProjectPropertiesView.ViewName}";
      this.ViewName = ProjectPropertiesView.ViewName;
      this.SmallImageName = nameof(Resources.SlicrResources.DocumentOptions_16);
      this.ShortcutKeys = Keys.Control | Keys.D3;
    }

    #endregion
  }
}
