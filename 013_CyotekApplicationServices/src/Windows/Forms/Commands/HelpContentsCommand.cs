using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Properties;
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
    /// <summary>
    /// Provides a command that shows the main help topic.
    /// </summary>
    /// <seealso cref="Cyotek.ApplicationServices.Commands.Command" />
    public class HelpContentsCommand : Command
    {
        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpContentsCommand"/> class.
        /// </summary>
        /// <param name="application">The current application instance.</param>
        public HelpContentsCommand(IApplication application)
            : base(application, IDS.HelpContentsCommandName)
        {
            this.Accelerator = 'v';
            // F1 is the shortcut; the actual help display is left to the application.
            ShortcutKeys = Keys.F1;
            SmallImageName = "Help";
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
            this.Application.ShowHelp();
        }
        #endregion
    }
}
