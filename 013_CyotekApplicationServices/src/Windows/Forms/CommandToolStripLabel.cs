using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Provides a <see cref="ToolStripLabel"/> linked to an existing command.
  /// </summary>
  /// <seealso cref="ToolStripLabel" />
  /// <seealso cref="Cyotek.ApplicationServices.Windows.Forms.IToolbarButton" />
  public class CommandToolStripLabel : ToolStripLabel, IToolbarButton, IUserInterfaceElement
  {
    #region Fields

    private ICommand _command;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandToolStripLabel"/> class.
    /// </summary>
    public CommandToolStripLabel()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandToolStripLabel"/> class.
    /// </summary>
    /// <param name="command">The associated command.</param>
    public CommandToolStripLabel(ICommand command)
      : this(command, false)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandToolStripLabel"/> class.
    /// </summary>
    /// <param name="command">The associated command.</param>
    /// <param name="showLabel">if set to <c>true</c> the command label will be shown; otherwise set to <c>false</c>.</param>
    public CommandToolStripLabel(ICommand command, bool showLabel)
      : base(command.Text)
    {
      _command = command;

      _command.EnabledChanged += this.CommandEnabledChanged;
      // Visibility changes share the enabled handler because UpdateInterface refreshes the whole
      // element state from the command.
      _command.VisibleChanged += this.CommandEnabledChanged;

      if (command.SmallImage != null)
      {
        // The label keeps its default image when the command supplies none.
        this.Image = command.SmallImage;
      }

      // This registers the element with the command before the first UpdateInterface call reads
      // the command's state.
      CommandExtensions.SetUserInterfaceElement(this, _command);
      // With showLabel false the text is still assigned but only the image is drawn.
      this.DisplayStyle = showLabel ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
      // At construction the item has no Owner yet, so this updates directly without marshalling.
      this.UpdateInterface();

      // attach after setting up interface to avoid extra plumbing work
      command.Attach();
    }

    #endregion

    #region Overridden Methods

    /// <summary>
    /// Releases the unmanaged resources used by the toolbar button and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (_command != null)
      {
        _command.EnabledChanged -= this.CommandEnabledChanged;
        _command.SelectedChanged -= this.CommandEnabledChanged;
        _command.VisibleChanged -= this.CommandEnabledChanged;
        // Clearing the reference makes later clicks and the Command property see no command.
        _command = null;
      }

      base.Dispose(disposing);
    }

    protected override async void OnClick(EventArgs e)
    {
      ToolStripItem menuItem;

      menuItem = this.OwnerItem;

      // A disposed item has a null command, so clicks after Dispose do nothing. A disabled owner
      // item also blocks execution even when the command is enabled.
      if (_command == null || !_command.Validate() || !_command.Enabled || (menuItem != null && !menuItem.Enabled))
      {
        return;
      }

      // Awaiting keeps the message loop running while the command works. Any state changes it
      // raises may arrive off the UI thread, which the Invoke checks handle.
      await CommandHelper.ExecuteAsync(_command, CommandSource.UserInterface);
    }

    #endregion

    #region Private Members

    /// <summary>
    /// Handles changes to the state of the associated command.
    /// </summary>
    private void CommandEnabledChanged(object sender, EventArgs e)
    {
      ToolStrip parent;

      parent = this.Owner;

      if (parent != null && parent.InvokeRequired)
      {
        // Re-enter this handler on the owning strip's thread so the item is only updated on the
        // thread that created the control.
        parent.Invoke(new Action<object, EventArgs>(this.CommandEnabledChanged), sender, e);
      }
      else
      {
        this.UpdateInterface();
      }
    }

    /// <summary>
    /// Occurs when the Userinterface structure should be updated.
    /// </summary>
    private void UpdateInterface()
    {
      ToolStrip parent;

      parent = this.Owner;

      if (parent != null && parent.InvokeRequired)
      {
        // With no owner strip there is no thread to marshal to, so the update runs directly.
        parent.Invoke(new MethodInvoker(this.UpdateInterface));
      }
      else
      {
        CommandExtensions.UpdateUserInterfaceElement(_command, this);
      }
    }

    #endregion

    #region IUserInterfaceElement Interface

    /// <summary>
    /// Gets the command.
    /// </summary>
    /// <value>
    /// The command.
    /// </value>
    ICommand IUserInterfaceElement.Command => _command;

    #endregion

    #region IUserInterfaceElement Interface

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>
    /// The name.
    /// </value>
    string IUserInterfaceElement.Name
    {
      get { return this.Name; }
      set { this.Name = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="IUserInterfaceElement" /> is visible.
    /// </summary>
    /// <value>
    /// <c>true</c> if visible; otherwise, <c>false</c>.
    /// </value>
    bool IUserInterfaceElement.Visible
    {
      get
      {
        // Available reflects the item's own setting. Visible would also report false whenever the
        // owning strip is hidden.
        return this.Available;
      }
      set
      {
        this.Available = value;
      }
    }

    /// <summary>
    /// Gets the menu.
    /// </summary>
    /// <value>
    /// The menu.
    /// </value>
    /// <exception cref="System.NotImplementedException"></exception>
    IMenu IToolbarButton.Menu => throw new NotImplementedException();

    /// <summary>
    /// Gets the parent.
    /// </summary>
    /// <value>
    /// The parent.
    /// </value>
    IToolbar IToolbarButton.Parent => (IToolbar)(object)this.Owner;

    /// <summary>
    /// Removes this instance.
    /// </summary>
    /// <exception cref="System.NotImplementedException"></exception>
    void IToolbarButton.Remove()
    {
      throw new NotImplementedException();
    }

    #endregion
  }
}
