using Cyotek.ApplicationServices.Commands;
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
    /// <summary>
    /// Provides a command that floats the active window.
    /// </summary>
    /// <seealso cref="WindowComponentCommand" />
    [AutoRegister]
    public class FloatActiveWindowCommand : WindowComponentCommand
    {
        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FloatActiveWindowCommand"/> class.
        /// </summary>
        /// <param name="application">The current application instance.</param>
        public FloatActiveWindowCommand(IApplication application)
            : base(application, "FloatActiveWindowCommand_Name", WindowType.Tool | WindowType.Document, WindowComponentCommandFlags.None)
        {
            this.Accelerator = 'f';
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the command can be enabled.
        /// </summary>
        /// <value><c>true</c> to allow command to be enabled, otherwise <c>false</c>.</value>
        /// <remarks>
        /// Base commands may use this to determine appropriate availability, and provide sensible default
        /// behaviour for commands. For example, the <see cref="Command" /> class uses this property to
        /// determine if it should call the <see cref="Command.CanExecute" /> method, if there are aggregate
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

                // ActiveWindow is dereferenced without a null check, so it is assumed to be
                // present whenever the base allows enabling.
                return result && !this.Application.ActiveWindow.IsFloating;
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
            IWindowComponent window;

            base.Execute(source, arguments);

            window = this.Application.ActiveWindow;

            // Execute guards against a null window even though ShouldEnable does not.
            if (window is not null)
            {
                window.Float();
            }
        }
        #endregion
    }
}
