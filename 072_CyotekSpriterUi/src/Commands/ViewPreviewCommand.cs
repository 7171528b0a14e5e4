/*
 * Defines a command, bound to Ctrl+3, that activates the preview view. The view is found by its
 * full type name used as a string key in the viewer registry.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class ViewPreviewCommand : CommandBase
  {
    #region Constructors

    public ViewPreviewCommand()
      : base("Application.View.Preview")
    {
      this.Text = "Previe&w";
      this.SmallImageName = "eye";
      this.ShortcutKeys = Keys.Control | Keys.D3;
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // This key is a type name written as a string, so renaming or moving the view class would
      // break the lookup.
      this.Application.ActivateView(ServiceManager.Current.ViewerManager["Cyotek.Spriter.Ui.Views.PreviewView"]);
    }

    #endregion
  }
}
