/*
 * Ties a command to one View mode of a Cyotek ListView. Running the command switches the control
 * to that mode, and the command's Selected flag shows whether the control is currently in it. The
 * constructor and OnListViewChanged both call UpdateListView, which subscribes to the control's
 * ViewChanged event and syncs Selected at once. Dispose unsubscribes.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoLoad(false)]
  [Localizable(true)]
  public abstract class ListViewViewCommand : Cyotek.ApplicationServices.Commands.ListViewCommand
  {
    #region  Fields 

    private View _view;

    #endregion

    #region  Constructors 

    protected ListViewViewCommand(string name, Cyotek.Windows.Forms.ListView listView, View view)
      : base(name, listView, ContextBehaviours.None)
    {
      if (listView == null)
      {
        throw new ArgumentNullException(nameof(listView));
      }

      _view = view;

      // This must come after _view is assigned, because the sync compares the control's View with
      // _view.
      this.UpdateListView();
    }

    #endregion

    #region  Properties 

    public View View
    {
      get { return _view; }
      set { _view = value; }
    }

    #endregion

    #region  Methods 

    public override void Dispose()
    {
      if (this.ListView is Cyotek.Windows.Forms.ListView listView)
      {
        listView.ViewChanged -= this.OnListViewViewChanged;
      }

      base.Dispose();
    }

    protected override void Execute(ListView control)
    {
      if (control is Cyotek.Windows.Forms.ListView listView)
      {
        listView.View = this.View;
      }
    }

    protected override void OnListViewChanged(EventArgs e)
    {
      base.OnListViewChanged(e);

      this.UpdateListView();
    }

    private void UpdateListView()
    {
      if (this.ListView is Cyotek.Windows.Forms.ListView listView)
      {
        listView.ViewChanged += this.OnListViewViewChanged;
        // Calling the handler directly makes Selected correct at once, without waiting for the
        // next view change.
        this.OnListViewViewChanged(listView, EventArgs.Empty);
      }
    }

    private void OnListViewViewChanged(object sender, EventArgs e)
    {
      this.Selected = this.ListView.View == _view;
    }

    #endregion
  }
}
