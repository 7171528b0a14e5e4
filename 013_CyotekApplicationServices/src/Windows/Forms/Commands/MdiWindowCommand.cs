using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows;
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
    /// <summary>
    /// Provides a command that sets the MDI Layout to a custom value.
    /// </summary>
    /// <seealso cref="Cyotek.ApplicationServices.Commands.Command" />
    public abstract class MdiWindowCommand : Command
    {
        #region Private Member Declarations

        private MdiLayout _layout;

        #endregion

        #region Protected Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MdiWindowCommand"/> class.
        /// </summary>
        /// <param name="application">The current application instance.</param>
        /// <param name="name">The name of the command.</param>
        /// <param name="layout">The MDI layout.</param>
        protected MdiWindowCommand(IApplication application, string name, MdiLayout layout)
            : base(application, name)
        {
            this.Layout = layout;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the MDI layout.
        /// </summary>
        /// <value>The MDI layout.</value>
        protected MdiLayout Layout
        {
            get
            {
                return _layout;
            }
            set
            {
                _layout = value;
            }
        }
        #endregion

        #region Overridden Methods

        /// <summary>
        /// Processes the given command arguments and performs the specified task.
        /// </summary>
        /// <param name="source">How this command is being executed.</param>
        /// <param name="arguments">The arguments.</param>
        public override void Execute(CommandSource source, params object[] arguments)
        {
            Form window;

            base.Execute(source, arguments);

            // Layout only applies in MDI document style; in any other style a warning is shown and
            // nothing changes.
            if (this.Application.Settings.DocumentStyle == DocumentStyle.Mdi)
            {
                window = this.Application.GetApplicationWindow();
                window.LayoutMdi(this.Layout);
            }
            else
            {
                // This message is a literal and is not localized, unlike the other commands.
                Cyotek.Windows.Forms.MessageWindow.Show("This action is only supported in the MDI mode.", MessageBoxIcon.Exclamation);
            }
        }
        #endregion
    }
}
