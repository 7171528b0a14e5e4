/*
 * Activates the project's CSS document view. It has a toolbar image and a shortcut.
 */
namespace Cyotek.Spriter.Ui.Commands
{
    using Cyotek.ApplicationServices;
    using System.Windows.Forms;

    [AutoLoad]
    public class ViewCssCommand : CommandBase
    {
        #region Constructors

        public ViewCssCommand()
          : base(q.ui(23719))
        {
            this.Text = q.ui(23608);
            this.SmallImageName = q.ui(23589);
            this.ShortcutKeys = Keys.RButton | Keys.ShiftKey | Keys.Space | Keys.Control;
        }

        #endregion Constructors

        #region Methods

        public override void Execute(CommandSource commandSource,  params object[] arguments)
        {
            // The view is found through the shared ServiceManager, so the command holds no
            // reference to it.
            base.Execute(commandSource, arguments);
            // the CSS view is registered under CssDocument's own name, so it is looked up by its type
            base.Application.ActivateView(Cyotek.ApplicationServices.ServiceManager.Current.ViewerManager[typeof(Views.CssDocument)]);
        }

        #endregion Methods
    }
}
