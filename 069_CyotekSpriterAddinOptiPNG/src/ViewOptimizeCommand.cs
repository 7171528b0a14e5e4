/*
 * Defines a command that, when executed, activates the viewer registered under
 * "View.OptimizeOutput".
 */
using Cyotek.ApplicationServices;
using Cyotek.Spriter.ApplicationServices;
using Cyotek.Spriter.Ui;

namespace Cyotek.Spriter.Addin.OptiPNG
{
    [AutoLoad]
    public class ViewOptimizeCommand : CommandBase
    {
        #region Constructors

        public ViewOptimizeCommand()
          : base("OpenViewOptimize")
        {
            // Display text comes from resources, while the small image is referenced by name.
            this.Text = Resources.OpenOptimizeViewCommand_Text;
            this.SmallImageName = "PaintPaletteSmall";
        }

        #endregion

        #region Public Methods

        public override void Execute(CommandSource commandSource, params object[] arguments)
        {
            // Base handling runs before the view is activated.
            base.Execute(commandSource, arguments);

            // The viewer is looked up by key on each execution rather than cached.
            this.Application.ActivateView(ServiceManager.Current.ViewerManager["View.OptimizeOutput"]);
        }

        #endregion
    }
}
