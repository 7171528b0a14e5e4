/*
 * Base for commands that act on the application's selected slice: Slice reads
 * Application.SelectedSlice, and Enabled is kept true only while that selection is non-null.
 */
using Cyotek.Slicr.Ui;

namespace Cyotek.Slicr.ApplicationServices.Commands
{
    public abstract class SliceCommand : SlicrCommand
    {
        #region Constructors

        protected SliceCommand(string name)
            : base(name)
        {
        }

        #endregion

        #region Properties

        protected Slice Slice
        {
            // The selection is read fresh on every access; nothing is cached in the command.
            get { return Application.SelectedSlice; }
        }

        #endregion

        #region Methods

        protected override void OnInitialize(Cyotek.ApplicationServices.StartupMode initializationMode)
        {
            base.OnInitialize(initializationMode);

            Application.SelectedSliceChanged += new System.EventHandler(this.Application_SelectedSliceChanged);

            // This direct call sets Enabled for the selection that already exists at startup,
            // rather than waiting for the first change event.
            this.Application_SelectedSliceChanged(null, null);
        }

        private void Application_SelectedSliceChanged(object sender, System.EventArgs e)
        {
            this.Enabled = this.Slice != null;
        }

        #endregion
    }
}
