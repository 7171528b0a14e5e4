using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Design;
using Cyotek.ApplicationServices.Events;
using Cyotek.ApplicationServices.Properties;
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
    /// <summary>
    /// Provides a command that manages external tools.
    /// </summary>
    /// <seealso cref="Command" />
    [AutoRegister]
    public class ExternalToolsCommand : Command
    {
        #region Private Member Declarations

        /// <summary>
        /// Item collection of the host; stays null until the first OnShow, and a null value makes
        /// menu rebuilding do nothing.
        /// </summary>
        private ICommandBarItems _items;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalToolsCommand"/> class.
        /// </summary>
        /// <param name="application">The current application instance.</param>
        public ExternalToolsCommand(IApplication application)
            : base(application, "ExternalToolsCommand_Name")
        {
            this.Accelerator = 'e';
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Processes the given command arguments and performs the specified task.
        /// </summary>
        /// <param name="commandSource">How this command is being executed.</param>
        /// <param name="arguments">The arguments.</param>
        public override void Execute(CommandSource commandSource, params object[] arguments)
        {
            base.Execute(commandSource, arguments);

            using (ExternalToolsDialog configurationForm = new ExternalToolsDialog(this.Application.ExternalTools))
            {
                // The tool list is reloaded and the menu rebuilt only when the dialog reports
                // success.
                if (configurationForm.Run())
                {
                    this.Application.ExternalTools.Load();
                    this.BuildExternalToolsMenu();
                }
            }
        }

        /// <summary>
        /// Occurs when the command is shown against another object.
        /// </summary>
        /// <param name="host">The object that the command has been shown on.</param>
        protected override void OnShow(object host)
        {
            // The items are captured and the menu built only on the first show; later shows reuse
            // them.
            if (_items is null)
            {
                _items = ((ICommandBarItemsHost) (ICommandBarItem) host).Items;
                this.BuildExternalToolsMenu();
            }

            base.OnShow(host);
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Called when the user clicks an external tool item.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void ExternalToolItem_Click(object sender, EventArgs e)
        {
            ICommandBarItem item = sender as ICommandBarItem;
            IExternalTool tool;

            if (item is not null)
            {
                tool = item.Tag as IExternalTool;
            }
            else
            {
                tool = null;
            }

            if (tool is not null)
            {
                ApplicationActions.RunExternalTool(tool);
            }
        }

        /// <summary>
        /// Rebuilds the menu to show external tool menu items.
        /// </summary>
        private void BuildExternalToolsMenu()
        {
            int position;
            int count;

            // not ready yet
            if (_items is not null)
            {
                count = _items.Count;

                // remove existing items
                while (count > 0)
                {
                    ICommandBarItem item = _items[count - 1];
                    IExternalTool tool = item.Tag as IExternalTool;

                    if (tool is not null)
                    {
                        _items.RemoveAt(count - 1);
                    }

                    count--;
                }

                // find where we insert them
                position = _items.IndexOf(this.Name);

                // add tool items
                if (position != -1)
                {
                    count = this.Application.ExternalTools.Count;

                    // Inserting at the same position in reverse order leaves the tools in list
                    // order, e.g. A, B, C inserted as C, B, A ends up as A, B, C.
                    while (count > 0)
                    {
                        IExternalTool tool = this.Application.ExternalTools[count - 1];

                        IVisualComponent newItem = _items.Insert(position, (string) null, tool.Title, this.ExternalToolItem_Click);
                        newItem.Tag = tool;

                        count--;
                    }
                }
            }
        }

        #endregion
    }
}
