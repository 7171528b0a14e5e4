/*
 * Base for commands bound to a TreeView whose state follows the tree's selection. When the
 * behaviour flags ask for updates, the constructor hooks AfterSelect and runs the handler once so
 * the starting state matches the current selection. Dispose unhooks the handler, and subclasses
 * react through OnAfterSelect.
 */
using System.Windows.Forms;
using JetBrains.Annotations;

namespace Cyotek.ApplicationServices.Commands
{
  [AllowMultiple]
  [AutoLoad(false)]
  public abstract class TreeViewCommand : CommandBase
  {
    #region Private Fields

    private readonly ContextBehaviours _contextBehaviour;

    private readonly TreeView _treeView;

    #endregion Private Fields

    #region Protected Constructors

    protected TreeViewCommand([NotNull] string name, [NotNull] TreeView control, ContextBehaviours behaviour)
      : base(name)
    {
      this._treeView = control;
      this._contextBehaviour = behaviour;

      // Either flag subscribes the handler, but only UpdateOnSelect also drives Enabled, so
      // UpdateOnChange on its own only triggers OnAfterSelect.
      if ((behaviour & ContextBehaviours.UpdateOnChange) != 0 || (behaviour & ContextBehaviours.UpdateOnSelect) != 0)
      {
        this._treeView.AfterSelect += this.TreViewEventHandler;
        // Passing null event args works because the handler never reads them.
        this.TreViewEventHandler(control, null);
      }
    }

    #endregion Protected Constructors

    #region Protected Properties

    protected TreeView TreeView => this._treeView;

    #endregion Protected Properties

    #region Public Methods

    public override void Dispose()
    {
      if (this.TreeView != null)
      {
        this.TreeView.AfterSelect -= this.TreViewEventHandler;
      }

      base.Dispose();
    }

    #endregion Public Methods

    #region Protected Methods

    protected virtual void OnAfterSelect()
    {
    }

    #endregion Protected Methods

    #region Private Methods

    private void TreViewEventHandler(object sender, TreeViewEventArgs e)
    {
      if ((this._contextBehaviour & ContextBehaviours.UpdateOnSelect) != 0)
      {
        this.Enabled = this._treeView.SelectedNode != null;
      }

      this.OnAfterSelect();
    }

    #endregion Private Methods
  }
}
