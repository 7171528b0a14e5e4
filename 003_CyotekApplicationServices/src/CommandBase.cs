/*
 * Base class for commands. It forwards the explicit ICommand Attach and Popup calls to protected
 * virtual hooks and counts each run in the session. It can also run the synchronous Execute on a
 * long-running task and copy its display state onto tool strip items.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices
{
  public abstract class CommandBase : ActionBase, ICommand
  {
    #region Fields

    private bool _asyncExecution;

    #endregion

    #region Constructors

    protected CommandBase(string name)
      : base(name)
    {
    }

    #endregion

    #region Properties

    public bool AsynchronousExecution
    {
      get { return this._asyncExecution; }
      set { this._asyncExecution = value; }
    }

    #endregion

    #region Methods

    protected virtual void Attach()
    {
    }

    protected virtual void Popup(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Counts are kept per command name, so two commands with the same name share one counter.
    /// </summary>
    protected void UpdateSession()
    {
      Session.IncrementCounter("CommandCounters", this.Name);
    }

    #endregion

    #region ICommand Interface

    void ICommand.Attach()
    {
      this.Attach();
    }

    /// <summary>
    /// An override must call this base method or the run is not counted.
    /// </summary>
    public virtual void Execute(CommandSource commandSource, params object[] arguments)
    {
      this.UpdateSession();
    }

    public virtual async Task ExecuteAsync(CommandSource commandSource, params object[] arguments)
    {
      try
      {
        // LongRunning asks the scheduler for a dedicated thread, so Execute runs off the caller's
        // thread and must not touch Windows Forms controls directly.
        await Task.Factory.StartNew(() => this.Execute(commandSource, arguments), TaskCreationOptions.LongRunning);
      }
      catch (TaskSchedulerException ex)
      {
        // This reports only scheduling failures. An exception thrown inside Execute propagates to
        // the caller through the await.
        MessageBox.Show(string.Format("An exception occurred while executing the command asynchronously.\n\n{0}", ex.GetBaseException().Message), this.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
    }

    public virtual void Bind(ToolStripItem item)
    {
      // Copies the command's state onto a tool strip item that shows it.
      item.Enabled = this.Enabled;
      item.Visible = this.Visible;
      item.Text = this.Text;
      item.ToolTipText = this.ToolTipText;
      item.Image = this.SmallImage;

      // Only buttons and menu items have a Checked state, so Selected is ignored for every other
      // item type.
      if (item is ToolStripButton button)
      {
        button.Checked = this.Selected;
      }
      else if (item is ToolStripMenuItem menuItem)
      {
        menuItem.Checked = this.Selected;
      }
    }

    void ICommand.Popup(object sender, EventArgs e)
    {
      this.Popup(sender, e);
    }

    public virtual bool Validate()
    {
      return true;
    }

    #endregion
  }
}
