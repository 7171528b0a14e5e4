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
            base.Execute(commandSource, arguments);
            // The view is looked up by name in the viewer manager and activated within the
            // application.
            base.Application.ActivateView(Cyotek.ApplicationServices.ServiceManager.Current.ViewerManager[q.ui(23572)]);
        }

        #endregion Methods
    }
}
