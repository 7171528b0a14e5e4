using Cyotek.ApplicationServices.Commands;
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
    /// <summary>
    /// Provides a command that floats all documents.
    /// </summary>
    /// <seealso cref="Command" />
    public class FloatAllDocumentsCommand : Command
    {
        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FloatAllDocumentsCommand"/> class.
        /// </summary>
        /// <param name="application">The current application instance.</param>
        public FloatAllDocumentsCommand(IApplication application)
            : base(application, "FloatAllDocumentsCommand_Name")
        {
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

            // Every document is floated, including ones that may already be floating.
            foreach (IDocument document in this.Application.Documents)
            {
                document.Float();
            }
        }
        #endregion
    }
}
