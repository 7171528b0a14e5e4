/*
 * Shows the current project's folder list in a list box, with Add and Remove buttons that only run
 * commands from the command manager. The view never changes the list itself. It subscribes to the
 * project's folder collection and rebuilds the list box on every change, so the effects of the
 * commands appear through that event. A reload or a project change moves the subscription from the
 * old collection to the new one.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Collections;
using Cyotek.Spriter.Ui.Commands;
using FlowLayoutPanel = System.Windows.Forms.FlowLayoutPanel;

namespace Cyotek.Spriter.Ui.Views
{
  /// <summary>
  /// The folders the current project watches for new images; adding and removing go through the
  /// watched folder commands.
  /// </summary>
  public class ProjectFoldersView : SpriterViewInterfaceBase
  {
    #region Fields

    private readonly ListBox _list;

    private readonly Button _removeButton;

    /// <summary>
    /// The collection currently subscribed to, kept so its handler can be detached before another
    /// is taken.
    /// </summary>
    private FolderCollection _folders;

    #endregion

    #region Constructors

    public ProjectFoldersView()
    {
      FlowLayoutPanel buttons;
      Button addButton;

      addButton = new Button { Text = Strings.AddCaption, AutoSize = true };
      addButton.Click += (sender, e) => ServiceManager.Current.CommandManager[typeof(AddWatchedFolderCommand)].Execute(CommandSource.Button);
      _removeButton = new Button { Text = Strings.RemoveCaption, AutoSize = true, Enabled = false };
      // The selected folder string goes to the command as its argument; Remove is disabled while
      // nothing is selected.
      _removeButton.Click += (sender, e) => ServiceManager.Current.CommandManager[typeof(RemoveWatchedFolderCommand)].Execute(CommandSource.Button, _list.SelectedItem);
      buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
      buttons.Controls.Add(addButton);
      buttons.Controls.Add(_removeButton);
      // IntegralHeight off lets the list fill its docked area exactly rather than snapping to
      // whole rows.
      _list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
      _list.SelectedIndexChanged += (sender, e) => _removeButton.Enabled = _list.SelectedItem != null;

      // The fill list is added first, so the bottom button panel docks first and the list takes
      // the rest.
      this.Controls.Add(_list);
      this.Controls.Add(buttons);
    }

    #endregion

    #region Methods

    protected override void OnProjectChanged()
    {
      base.OnProjectChanged();

      this.OnReloadRequested();
    }

    protected override void OnReloadRequested()
    {
      // Detaching before attaching means repeated reloads on the same collection leave one
      // handler, and a replaced project's collection stops driving this view.
      if (_folders != null)
      {
        _folders.CollectionChanged -= this.FoldersCollectionChangedHandler;
      }

      _folders = this.Project?.Folders;

      if (_folders != null)
      {
        _folders.CollectionChanged += this.FoldersCollectionChangedHandler;
      }

      this.LoadFolders();

      base.OnReloadRequested();
    }

    private void FoldersCollectionChangedHandler(object sender, ObservableCollectionChangedEventArgs<string> e)
    {
      this.LoadFolders();
    }

    private void LoadFolders()
    {
      // The list is rebuilt from scratch on each change rather than patched, which keeps it in
      // step with any kind of collection change.
      _list.Items.Clear();

      if (_folders != null)
      {
        foreach (string folder in _folders)
        {
          _list.Items.Add(folder);
        }
      }

      // After a rebuild nothing is selected, so Remove stays disabled until the user picks a
      // folder.
      _removeButton.Enabled = false;
    }

    #endregion
  }
}
