using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Button implementation for interacting with commands.
  /// </summary>
  public class CommandButton : Button
  {
    #region Fields

    private ICommand _command;

    private EventHandler _enabledChangedHandler;

    private bool _showCommandText;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandButton"/> class.
    /// </summary>
    public CommandButton()
    {
      _showCommandText = true;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandButton"/> class.
    /// </summary>
    /// <param name="command">The command.</param>
    public CommandButton(ICommand command)
      : this()
    {
      this.Attach(command);
      this.Name = command.Name;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets a value indicating whether command name should be displayed next to the command icon, or just
    /// the icon itself.
    /// </summary>
    /// <value>
    /// <c>true</c> if command name should be displayed with the icon; otherwise, <c>false</c>.
    /// </value>
    [DefaultValue(true)]
    [Category("Appearance")]
    public bool ShowCommandText
    {
      get { return _showCommandText; }
      set { _showCommandText = value; }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Attaches the specified command to this instance.
    /// </summary>
    /// <param name="command">The command.</param>
    public void Attach(ICommand command)
    {
      this.Attach(command, null);
    }

    /// <summary>
    /// Attaches the specified command to the button.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <param name="toolTip">The tool tip.</param>
    public void Attach(ICommand command, ToolTip toolTip)
    {
      this.Attach(command, toolTip, command.Text);
    }

    /// <summary>
    /// Attaches the command, using the given text in place of the command's own text. A second call
    /// subscribes again without unsubscribing the previous command, so attach only once.
    /// </summary>
    public void Attach(ICommand command, ToolTip toolTip, string text)
    {
      // One delegate instance is kept so the same instance can later be removed from both events
      // in Dispose.
      _enabledChangedHandler = this.OnEnabledChanged;

      _command = command;

      this.ImageAlign = ContentAlignment.MiddleCenter;

      // ShowCommandText is read only here, so changing it after attaching has no effect until the
      // next attach.
      if (this.ShowCommandText)
      {
        this.TextImageRelation = TextImageRelation.ImageBeforeText;
        this.Text = text;
      }

      if (toolTip != null)
      {
        string toolTipText;

        toolTipText = command.ToolTipText;

        if (!string.IsNullOrEmpty(toolTipText))
        {
          toolTip.SetToolTip(this, toolTipText.EscapeMnemonic());
        }
      }

      this.Image = command.SmallImage;

      // The same handler serves both events, because SyncState copies enabled and visible state
      // together.
      command.EnabledChanged += _enabledChangedHandler;
      command.VisibleChanged += _enabledChangedHandler;

      // Brings the button in line with the command's current state, since the events only report
      // later changes.
      this.SyncState();
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control" /> and its child controls and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (_command != null)
        {
          _command.EnabledChanged -= _enabledChangedHandler;
          _command.VisibleChanged -= _enabledChangedHandler;
          _enabledChangedHandler = null;
          _command = null;
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.Click" /> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override async void OnClick(EventArgs e)
    {
      // The command runs only when attached, when Validate returns true and when it is enabled.
      // The base Click event is raised in every case.
      if (_command != null && _command.Validate() && _command.Enabled)
      {
        // The await returns to the UI thread, so base.OnClick below runs after an asynchronous
        // command has finished.
        await CommandHelper.ExecuteAsync(_command, CommandSource.Button);
      }

      // Click subscribers are notified after the command has run, not before.
      this.OnCommandClicked(e);
    }

    #endregion

    #region Private Methods

    private void OnCommandClicked(EventArgs e)
    {
      base.OnClick(e);
    }

    private void OnEnabledChanged(object sender, EventArgs e)
    {
      // Command events may be raised on a worker thread, so they are marshalled to the UI thread
      // before control properties are touched.
      if (this.InvokeRequired)
      {
        this.Invoke(new Action<object, EventArgs>(this.OnEnabledChanged), sender, e);
      }
      else
      {
        this.SyncState();
      }
    }

    private void SyncState()
    {
      this.Enabled = _command.Enabled;
      this.Visible = _command.Visible;
    }

    #endregion
  }
}
