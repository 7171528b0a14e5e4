/*
 * Binds a text box to a text command in both directions: typing writes the box's Text into the
 * command's Value, and a change to Value is copied back into Text. The command's Enabled and
 * Visible values are mirrored onto the control whenever they change. Handlers raised on other
 * threads are marshalled onto the control's thread, and the subscriptions are dropped on dispose.
 */
using System;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class CommandTextBox : Cyotek.Windows.Forms.TextBox
  {
    #region Fields

    private ITextCommand _command;

    #endregion

    #region Constructors

    public CommandTextBox()
    {
    }

    public CommandTextBox(ITextCommand command)
      : this()
    {
      this.Attach(command);
    }

    #endregion

    #region Methods

    public void Attach(ITextCommand command)
    {
      this.Attach(command, null);
    }

    public void Attach(ITextCommand command, ToolTip toolTip)
    {
      // The command must not be null, since it is dereferenced straight away.
      _command = command;

      _command.EnabledChanged += this.HandleCommandStateChanged;
      _command.ValueChanged += this.HandleValueChanged;
      _command.VisibleChanged += this.HandleCommandStateChanged;

      // The tooltip is set only when a ToolTip is given and the command has tooltip text.
      if (toolTip != null && !string.IsNullOrEmpty(_command.ToolTipText))
      {
        toolTip.SetToolTip(this, QuickOperations.TranslateControlString(_command.ToolTipText));
      }

      this.UpdateState();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (_command != null)
        {
          // Unsubscribing stops the command from calling into a disposed control and from holding
          // a reference to it.
          _command.EnabledChanged -= this.HandleCommandStateChanged;
          _command.ValueChanged -= this.HandleValueChanged;
          _command.VisibleChanged -= this.HandleCommandStateChanged;

          _command = null;
        }
      }

      base.Dispose(disposing);
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      if (_command != null)
      {
        // Writing only on a difference prevents a loop: when HandleValueChanged sets Text, this
        // override runs again, finds the two equal and does not write back.
        if (!this.Text.Equals(_command.Value))
        {
          _command.Value = this.Text;
        }
      }
    }

    private void UpdateState()
    {
      this.Enabled = _command.Enabled;
      this.Visible = _command.Visible;
    }

    private void HandleCommandStateChanged(object sender, EventArgs e)
    {
      if (this.InvokeRequired)
      {
        // Invoke runs the same handler synchronously on the control's thread, where the else
        // branch then applies the state.
        this.Invoke(new Action<object, EventArgs>(this.HandleCommandStateChanged), sender, e);
      }
      else
      {
        this.UpdateState();
      }
    }

    private void HandleValueChanged(object sender, EventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new Action<object, EventArgs>(this.HandleValueChanged), sender, e);
      }
      else
      {
        if (!this.Text.Equals(_command.Value))
        {
          this.Text = _command.Value;
        }
      }
    }

    #endregion
  }
}
