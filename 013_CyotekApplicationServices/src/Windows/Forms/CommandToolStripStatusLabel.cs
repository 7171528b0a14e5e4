/*
 * Shows a command as a status-strip label: it takes its text and small image from the command,
 * keeps its state in step with the command and runs the command when clicked. The constructor
 * subscribes to EnabledChanged, configures the item through CommandFactory, refreshes once and
 * then calls Attach. Change notifications may arrive on any thread, so the handlers move onto the
 * owning strip's thread before CommandFactory.UpdateToolStripItem runs. Dispose detaches the
 * handlers and drops the command, after which clicks do nothing.
 */
using System;
using System.Windows.Forms;
using Cyotek;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class CommandToolStripStatusLabel : ToolStripStatusLabel, IToolbarButton
  {
    #region Instance Fields

    private ICommand _command;

    #endregion

    #region Constructors

    /// <summary>
    /// Leaves the label without a command, so OnClick never executes anything.
    /// </summary>
    public CommandToolStripStatusLabel()
    {
    }

    public CommandToolStripStatusLabel(ICommand command)
      : this(command, false)
    {
    }

    /// <summary>
    /// command must not be null, because command.Text is read in the base initializer before the
    /// body runs.
    /// </summary>
    public CommandToolStripStatusLabel(ICommand command, bool showLabel)
      : base(command.Text)
    {
      _command = command;
      _command.EnabledChanged += this.TriggerAvailableChanged;

      // Image is replaced only when the command supplies one, so a null small image keeps the
      // existing image.
      if (command.SmallImage != null)
      {
        this.Image = command.SmallImage;
      }

      CommandFactory.ConfigureToolStripItem(this, command);

      this.DisplayStyle = showLabel ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;

      // Brings the label in line with the command's current state before any EnabledChanged event
      // arrives.
      this.TriggerAvailableChanged();

      command.Attach();
    }

    #endregion

    #region Overridden Methods

    protected override void Dispose(bool disposing)
    {
      if (_command != null)
      {
        _command.EnabledChanged -= this.TriggerAvailableChanged;
        _command.SelectedChanged -= this.TriggerAvailableChanged;

        _command = null;
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Validate is called only when a command is set, and it runs before Enabled is read; a parent
    /// OwnerItem, when there is one, must also be enabled.
    /// </summary>
    protected override async void OnClick(EventArgs e)
    {
      ToolStripItem item;

      item = this.OwnerItem;

      if (_command != null && _command.Validate() && ((IAction)_command).Enabled && (item == null || item.Enabled))
      {
        await CommandHelper.ExecuteAsync(_command, CommandSource.Toolbar);
      }
    }

    private void TriggerAvailableChanged()
    {
      ToolStrip owner;

      owner = this.Owner;

      if (owner != null && owner.InvokeRequired)
      {
        // Invoke is synchronous and re-enters this method on the strip's thread, where
        // InvokeRequired is false. With no owner the update runs on the calling thread.
        owner.Invoke((MethodInvoker)this.TriggerAvailableChanged);
      }
      else
      {
        CommandFactory.UpdateToolStripItem(_command, this);
      }
    }

    /// <summary>
    /// Matches the EventHandler signature so it can be subscribed to the command's events.
    /// </summary>
    private void TriggerAvailableChanged(object sender, EventArgs e)
    {
      ToolStrip owner;

      owner = this.Owner;

      if (owner != null && owner.InvokeRequired)
      {
        owner.Invoke(new Action<object, EventArgs>(this.TriggerAvailableChanged), sender, e);
      }
      else
      {
        this.TriggerAvailableChanged();
      }
    }

    #endregion

    #region IToolbarButton Members

    void IToolbarButton.Remove()
    {
      throw new NotImplementedException();
    }

    #endregion
    #region IUserInterfaceElement Interface

    ICommand IUserInterfaceElement.Command
    {
      get { return _command; }
    }

    #endregion

    #region IToolbarButton Interface

    IMenu IToolbarButton.Menu
    {
      get { throw new NotImplementedException(); }
    }

    IToolbar IToolbarButton.Parent
    {
      // Returns null when the label has no owner, and throws InvalidCastException when the owner
      // is not an IToolbar.
      get { return (IToolbar)this.Owner; }
    }

    #endregion

    #region IUserInterfaceElement Interface

    bool IUserInterfaceElement.Visible
    {
      // Available is used because the Visible getter of a ToolStripItem reports false while its
      // parent strip is hidden.
      get { return this.Available; }
      set { this.Available = value; }
    }

    string IUserInterfaceElement.Name
    {
      get { return this.Name; }
      set { this.Name = value; }
    }

    #endregion
  }
}
