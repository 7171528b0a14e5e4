using Cyotek.ApplicationServices.Commands;
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
    /// <summary>
    /// Provides a command that hides the active tool window.
    /// </summary>
    /// <seealso cref="WindowComponentCommand" />
    [AutoRegister]
    public class HideActiveWindowCommand : WindowComponentCommand
    {
        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HideActiveWindowCommand"/> class.
        /// </summary>
        /// <param name="application">The current application instance.</param>
        public HideActiveWindowCommand(IApplication application)
            : base(application, "HideActiveWindowCommand_Name", WindowType.Tool)
        {
            this.Accelerator = 'h';
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the command can be enabled.
        /// </summary>
        /// <value><c>true</c> to allow command to be enabled, otherwise <c>false</c>.</value>
        /// <remarks>
        /// Base commands may use this to determine appropriate availability, and provide sensible default
        /// behaviour for commands. For example, the <see cref="Command"/> class uses this property to
        /// determine if it should call the <see cref="Command.CanExecute"/> method, if there are aggregate
        /// commands, etc.
        /// </remarks>
        protected override bool ShouldEnable
        {
            get
            {
                bool result;

                if (base.ShouldEnable)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }

                // The enabled check uses ActiveWindow, but Execute hides ActiveToolWindow, so the
                // two may refer to different windows.
                return result && this.Application.ActiveWindow.HideOnClose;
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
            IWindow window;

            base.Execute(source, arguments);

            window = this.Application.ActiveToolWindow;

            if (window is not null)
            {
                // Nothing happens when there is no active tool window.
                window.Hide();
            }
        }
        #endregion
    }
}
