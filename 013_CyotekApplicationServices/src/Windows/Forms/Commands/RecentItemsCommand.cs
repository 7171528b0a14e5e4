using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Windows.Forms;
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
    /// <summary>
    /// Provides a command that handles a particular collection of recently opened or saved documents.
    /// </summary>
    /// <seealso cref="Cyotek.ApplicationServices.Commands.Command" />
    public abstract class RecentItemsCommand : Command
    {
        #region Private Member Declarations

        /// <summary>
        /// Menu item collection of the host; set only when attached to a menu, and
        /// BuildRecentFileItems dereferences it, so the rebuild handlers must only be hooked after
        /// it is assigned.
        /// </summary>
        private ICommandBarItems _items;

        /// <summary>
        /// Cached copy of the setting so that OptionsChanged rebuilds the menu only when this value
        /// actually differs.
        /// </summary>
        private int _maximumRecentItems;

        private RecentFilesCollection _recentFile;

        #endregion

        #region Protected Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RecentItemsCommand"/> class.
        /// </summary>
        /// <param name="application">The current application instance.</param>
        /// <param name="name">The name of the command.</param>
        /// <param name="recentFiles">The recent files.</param>
        protected RecentItemsCommand(IApplication application, string name, RecentFilesCollection recentFiles)
            : base(application, name)
        {
            // Read once here; later changes are picked up through Application_OptionsChanged.
            _maximumRecentItems = application.Settings.MaximumRecentItems;
            _recentFile = recentFiles;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Attaches the command against the specified target.
        /// </summary>
        /// <param name="hostType">The type of host that the command is being attached to.</param>
        /// <param name="host">The component or control being hosted.</param>
        public override void Attach(CommandBarItemType hostType, object host)
        {
            base.Attach(hostType, host);

            this.Application.OptionsChanged += this.Application_OptionsChanged;

            // Only menu hosts get the file list; other host types attach without subscribing to
            // the collection, so nothing rebuilds for them.
            if (hostType == CommandBarItemType.Menu)
            {
                // Collection events are wired after the item collection is known, because every
                // handler rebuilds into it.
                _items = ((CommandToolStripMenuItem) host).Items;

                _recentFile.ItemAdded += this.RecentFile_Changed;
                _recentFile.ItemRemoved += this.RecentFile_Changed;
                _recentFile.ItemsCleared += this.RecentFile_Changed;

                // attach must only be called once per host, so build the menus when we attach
                // and not every time the app is shown for that host
                this.BuildRecentFileItems();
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
            IApplication application;
            string fileName;

            if (arguments.Length > 0)
            {
                // Convert.ToString turns a null argument into an empty string, which the check
                // below treats as nothing to open.
                fileName = Convert.ToString(arguments[0]);
            }
            else
            {
                fileName = String.Empty;
            }

            if (!String.IsNullOrEmpty(fileName))
            {
                // Base execution runs only for a real file name, so an empty call does nothing at
                // all.
                base.Execute(source, arguments);

                application = this.Application;

                // Folders count as valid entries as well as files.
                if (File.Exists(fileName) || Directory.Exists(fileName))
                {
                    application.OpenDocument(fileName);
                }
                else
                {
                    DialogResult result = MessageWindow.Show(string.Format(this.Application.GetLocalizedString("RecentItemsCommand_MissingFileOrFolderQuestion"), fileName), this.Application.GetLocalizedString("RecentItemsCommand_MissingFileOrFolderCaption"), this.Application.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (result == DialogResult.Yes)
                    {
                        // The entry is dropped only when the user answers Yes; otherwise it stays
                        // in the list even though it is missing.
                        _recentFile.Remove(fileName);
                    }
                }
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Command" />
        /// and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources;
        /// <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The null check lets Dispose run more than once; the field is cleared after
                // unsubscribing.
                RecentFilesCollection files = _recentFile;

                if (files is not null)
                {
                    _recentFile.ItemAdded -= this.RecentFile_Changed;
                    _recentFile.ItemRemoved -= this.RecentFile_Changed;
                    _recentFile.ItemsCleared -= this.RecentFile_Changed;
                    _recentFile = null;
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Called when options have been changed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void Application_OptionsChanged(object sender, EventArgs e)
        {
            if (this.Application.Settings.MaximumRecentItems != _maximumRecentItems)
            {
                _maximumRecentItems = this.Application.Settings.MaximumRecentItems;
                this.BuildRecentFileItems();
            }
        }

        /// <summary>
        /// Called when the user clicks a recent document menu item.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void RecentFileItem_Click(object sender, EventArgs e)
        {
            // The menu item's tag holds the full path, which becomes the single argument to
            // Execute.
            this.Execute(CommandSource.User, ((IVisualComponent) (ICommandBarItem) sender).Tag);
        }

        /// <summary>
        /// Builds the menu that lists recently used documents.
        /// </summary>
        private void BuildRecentFileItems()
        {
            ICommandBarItem item;
            int itemsToShow;
            int count;
            string fileName;
            string text;

            // Handlers are detached before clearing so that discarded items do not keep this
            // command alive or fire it.
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].Click -= this.RecentFileItem_Click;
            }

            _items.Clear();

            if (_recentFile.Count > 0)
            {
                count = 0;
                // For example 15 recent files with a maximum of 10 gives 10 slots; empty names
                // inside that range are skipped, so fewer items can appear.
                itemsToShow = Math.Min(_recentFile.Count, _maximumRecentItems);

                for (int i = 0; i < itemsToShow; i++)
                {
                    fileName = _recentFile[i];

                    if (!String.IsNullOrEmpty(fileName))
                    {
                        count++;

                        text = RenderSupport.TruncateByWidth(fileName, SystemFonts.MenuFont);

                        // Numeric prefixes run 1 to 9 only; a tenth or later item shows just the
                        // truncated path.
                        if (count < 10)
                        {
                            text = count.ToString(CultureInfo.InvariantCulture) + ". " + text;
                        }

                        item = _items.Add();
                        // The tag keeps the untruncated path, since the display text may be
                        // shortened to fit the menu font.
                        item.Tag = fileName;
                        item.Text = text;
                        item.Click += this.RecentFileItem_Click;

                        // Since the loop never goes past the maximum, this only matters when count
                        // reaches the limit early.
                        if (count == _maximumRecentItems)
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                // A placeholder item with no click handler is shown when the list is empty.
                _items.Add(string.Empty, Cyotek.TranslationProvider.Translate("No_recent_documents"));
            }
        }

        /// <summary>
        /// Called when the recent document list has changed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void RecentFile_Changed(object sender, CollectionEventArgs<string> e)
        {
            this.BuildRecentFileItems();
        }

        #endregion
    }
}
