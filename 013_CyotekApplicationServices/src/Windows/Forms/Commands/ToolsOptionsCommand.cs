using System;
using Cyotek.ApplicationServices.Commands;
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
    /// <summary>
    /// Provides a command that opens the options dialog box for configuration.
    /// </summary>
    /// <seealso cref="Command" />
    public class ToolsOptionsCommand : Command
    {
        #region Private Member Declarations

        /// <summary>
        /// Stays Guid.Empty when the single-argument constructor is used.
        /// </summary>
        private readonly Guid _categoryGuid;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolsOptionsCommand"/> class.
        /// </summary>
        /// <param name="application">The current application instance.</param>
        public ToolsOptionsCommand(IApplication application)
            : base(application, "ToolsOptionsCommand_Name")
        {
            // This constructor does not set a category, so ConfigureOptions receives an empty
            // Guid.
            this.Accelerator = 'o';
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolsOptionsCommand"/> class.
        /// </summary>
        /// <param name="application">The current application instance.</param>
        /// <param name="name">The name of the command.</param>
        /// <param name="categoryGuid">The category to show.</param>
        public ToolsOptionsCommand(IApplication application, string name, Guid categoryGuid)
            : base(application, name)
        {
            _categoryGuid = categoryGuid;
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
            // The stored category is passed on so that a specific options page can be requested.
            this.Application.ConfigureOptions(_categoryGuid);
        }
        #endregion
    }
}
