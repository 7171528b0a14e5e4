using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
#pragma warning disable 618

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Combo box conforming to the <see cref="IActionProcessor"/> interface.
  /// </summary>
  /// <seealso cref="Cyotek.Windows.Forms.ComboBox" />
  /// <seealso cref="IActionProcessor" />
  public class CommandComboBox : Cyotek.Windows.Forms.ComboBox, IActionProcessor
  {
    #region Fields

    private int _delayInterval = 250;

    private ITextCommand _command;

    private EventHandler _commandEnabledChangedHandler;

    private bool _delayedUpdates;

    private EventHandler _textChangedHandler;

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.Timer _delayedPropertyChangeTimer;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandComboBox"/> class.
    /// </summary>
    public CommandComboBox()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandComboBox"/> class.
    /// </summary>
    /// <param name="command">The command.</param>
    public CommandComboBox(ITextCommand command)
      : this()
    {
      this.Attach(command);
    }

    #endregion

    /// <summary>
    /// Gets or sets the interval for the delay timer when using delayed updates.
    /// </summary>
    /// <value>
    /// The interval for the delay timer when using delayed updates.
    /// </value>
    [DefaultValue(250)]
    public int DelayInterval
    {
      get { return _delayInterval; }
      set
      {
        _delayInterval = value;
        _delayedPropertyChangeTimer.Interval = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the control uses a crude delay between the text field being updated and
    /// the attached command.
    /// </summary>
    /// <value>
    /// <c>true</c> if the control should perform a delayed text boxes; otherwise, <c>false</c>.
    /// </value>
    [DefaultValue(false)]
    public bool UseDelayedUpdate
    {
      get { return _delayedUpdates; }
      set
      {
        _delayedUpdates = value;
        _delayedPropertyChangeTimer.Enabled = value;
      }
    }

    #region Public Methods

    /// <summary>
    /// Attaches the specified command to this instance.
    /// </summary>
    /// <param name="command">The command.</param>
    public void Attach(ITextCommand command)
    {
      this.Attach(command, null);
    }

    /// <summary>
    /// Attaches the specified command to this instance.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <param name="toolTip">The tool tip.</param>
    public void Attach(ITextCommand command, ToolTip toolTip)
    {
      // Delegate instances are kept so the exact ones can be unsubscribed in Dispose.
      _commandEnabledChangedHandler = this.OnCommandEnabledChanged;

      _command = command;
      _textChangedHandler = this.OnCommandValueChanged;

      command.EnabledChanged += _commandEnabledChangedHandler;
      command.VisibleChanged += _commandEnabledChangedHandler;

      // The command's value changes flow back into the control's text. OnTextChanged compares
      // values before writing, which stops the two updates from looping.
      command.ValueChanged += _textChangedHandler;

      if (toolTip != null)
      {
        if (!string.IsNullOrEmpty(command.ToolTipText))
        {
          toolTip.SetToolTip(this, command.ToolTipText.EscapeMnemonic());
        }
      }

      // Applies the command's current enabled and visible state, because the events only report
      // later changes.
      this.SyncState();
    }

    #endregion

    #region Protected Overrides

    /// <summary>
    /// Executes the specified action.
    /// </summary>
    /// <param name="action">The action.</param>
    /// <returns><c>true</c> if the action was processed, <c>false</c> otherwise.</returns>
    /// <remarks>Implementors should note that although the <see cref="IActionProcessor" /> interface is public, if
    /// you also derive from a Windows Forms control then you ned to make sure that the implementation is explictly
    /// defined, and that the base class method is called in the instance it needs to be and not via the interface
    /// conformance.</remarks>
    protected virtual bool Execute(ApplicationAction action)
    {
      bool handled;

      switch (action)
      {
        case ApplicationAction.Copy:
          ClipboardHelpers.CopyText(this.SelectionLength > 0 ? this.SelectedText : this.Text);
          handled = true;
          break;
        case ApplicationAction.Cut:
          // With no selection, the whole text is cut. A DropDownList text cannot be edited, so in
          // that style the text is copied but not cleared.
          if (this.SelectionLength != 0)
          {
            ClipboardHelpers.CopyText(this.SelectedText);

            if (this.DropDownStyle != ComboBoxStyle.DropDownList)
            {
              this.SelectedText = string.Empty;
            }
          }
          else
          {
            ClipboardHelpers.CopyText(this.Text);

            if (this.DropDownStyle != ComboBoxStyle.DropDownList)
            {
              this.Text = string.Empty;
            }
          }

          handled = true;
          break;
        case ApplicationAction.Delete:
          // In DropDownList style the action reports as unhandled, but the text below is still
          // cleared.
          handled = this.DropDownStyle != ComboBoxStyle.DropDownList;

          if (this.SelectionLength != 0)
          {
            this.SelectedText = string.Empty;
          }
          else
          {
            this.Text = string.Empty;
          }

          break;
        case ApplicationAction.Paste:
          if (this.DropDownStyle != ComboBoxStyle.DropDownList)
          {
            // Replaces the selection, or inserts at the caret when nothing is selected.
            this.SelectedText = Clipboard.GetText();
            handled = true;
          }
          else
          {
            handled = false;
          }
          break;
        case ApplicationAction.SelectAll:
          this.SelectAll();
          handled = true;
          break;
        case ApplicationAction.Deselect:
          // A zero-length selection at index 0 clears the selection and puts the caret at the
          // start.
          this.Select(0, 0);
          handled = true;
          break;
        default:
          handled = false;
          break;
      }

      return handled;
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.TextChanged" /> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      // Each text change restarts the timer, so the command is updated once, DelayInterval
      // milliseconds after the last keystroke. For example, at 250 ms, typing five characters 100
      // ms apart produces a single update.
      if (this.UseDelayedUpdate)
      {
        _delayedPropertyChangeTimer.Stop();
        _delayedPropertyChangeTimer.Start();
      }
      else if (_command != null && !this.Text.Equals(_command.Value))
      {
        //// gets around an issue with the ComboBox control
        _command.Value = this.Text;
      }
    }

    #endregion

    #region Private Methods

    private void OnDelayedPropertyChangeTimerTick(object sender, EventArgs e)
    {
      // Stopped first so that each burst of typing produces one update, not one per interval.
      _delayedPropertyChangeTimer.Stop();

      //// gets around an issue with the ComboBox control
      if (_command != null && !this.Text.Equals(_command.Value))
      {
        _command.Value = this.Text;
      }
    }

    private void OnCommandEnabledChanged(object sender, EventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new Action<object, EventArgs>(this.OnCommandEnabledChanged), sender, e);
      }
      else
      {
        this.SyncState();
      }
    }

    /// <summary>
    /// Pushes the command's value into the text. The equality check avoids raising TextChanged, and
    /// writing back to the command, when nothing has changed.
    /// </summary>
    private void OnCommandValueChanged(object sender, EventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new Action<object, EventArgs>(this.OnCommandValueChanged), sender, e);
      }
      else
      {
        if (!this.Text.Equals(_command.Value))
        {
          this.Text = _command.Value;
        }
      }
    }

    private void SyncState()
    {
      this.Enabled = _command.Enabled;
      this.Visible = _command.Visible;
    }

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control" /> and its child controls and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      // Unlike CommandButton, the handlers are removed whether or not disposing is true.
      if (_command != null)
      {
        _command.VisibleChanged -= _commandEnabledChangedHandler;
        _command.EnabledChanged -= _commandEnabledChangedHandler;
        _command.ValueChanged -= _textChangedHandler;

        _textChangedHandler = null;
        _commandEnabledChangedHandler = null;
        _command = null;
      }

      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this._delayedPropertyChangeTimer = new System.Windows.Forms.Timer(this.components);
      this.SuspendLayout();
      this._delayedPropertyChangeTimer.Interval = 250;
      this._delayedPropertyChangeTimer.Tick += this.OnDelayedPropertyChangeTimerTick;
      this.ResumeLayout(false);

    }

    /// <summary>
    /// Explicit implementation that forwards to the protected virtual method, so subclasses
    /// override Execute rather than the interface member.
    /// </summary>
    bool IActionProcessor.Execute(ApplicationAction action)
    {
      return this.Execute(action);
    }
    #endregion
  }
}
