using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Windows.Forms;
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
    /// <summary>
    /// Provides a command that displays the About dialog.
    /// </summary>
    /// <seealso cref="Command" />
    [AutoRegister]
    [Localizable(false)]
    public class HelpAboutCommand : Command
    {
        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpAboutCommand" /> class.
        /// </summary>
        /// <param name="application">The current application instance.</param>
        public HelpAboutCommand(IApplication application)
            : base(application, "HelpAboutCommand_Name")
        {
            // The localized name is used as a format string with the application name filled into
            // it.
            this.Text = string.Format(application.GetLocalizedString("HelpAboutCommand_Name", 'a'), application.ApplicationName);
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
            base.Execute(source, arguments);

            using (AboutDialog aboutDlg = new AboutDialog())
            {
                // The dialog is owned by the main application window so it is modal to it, and it
                // is disposed when the using block ends.
                aboutDlg.ShowDialog((IWin32Window) this.Application.GetApplicationWindow());
            }

        }
        #endregion
    }
}
