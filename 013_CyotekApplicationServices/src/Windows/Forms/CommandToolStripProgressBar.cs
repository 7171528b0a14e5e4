/*
 * Shows a command's progress range and value on a tool strip and keeps the bar in step with the
 * IProgressBarCommand it wraps. The constructor subscribes one handler to five command events,
 * copies the current state once, then calls Attach. After that, each event re-reads the whole
 * state rather than only the property that changed. Updates raised off the UI thread are
 * marshalled through the owning ToolStrip, and Dispose detaches the handlers.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class CommandToolStripProgressBar : ToolStripProgressBar, IToolbarButton
  {
    #region Instance Fields

    private IProgressBarCommand _command;

    #endregion Instance Fields

    #region Public Constructors

    public CommandToolStripProgressBar(IProgressBarCommand command)
      : this(command, 200)
    {
    }

    public CommandToolStripProgressBar(IProgressBarCommand command, int width)
      : base(command.Text)
    {
      this._command = command;

      this.Name = command.Name;
      // AutoSize is turned off so that the width passed in is kept.
      this.AutoSize = false;
      this.Width = width;

      this._command.MinimumChanged += this._SettingsChanged;
      this._command.MaximumChanged += this._SettingsChanged;
      this._command.ValueChanged += this._SettingsChanged;
      this._command.VisibleChanged += this._SettingsChanged;
      this._command.EnabledChanged += this._SettingsChanged;

      // Owner is still null during construction, so this refresh runs directly on the calling
      // thread.
      this._RefreshControl();

      command.Attach();
    }
    #endregion Public Constructors

    #region Protected Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this._command.EnabledChanged -= this._SettingsChanged;
        this._command.MinimumChanged -= this._SettingsChanged;
        this._command.MaximumChanged -= this._SettingsChanged;
        this._command.ValueChanged -= this._SettingsChanged;
        this._command.VisibleChanged -= this._SettingsChanged;
        this._command = null;
      }

      base.Dispose(disposing);
    }

    #endregion Protected Methods

    #region Private Methods

    private void _RefreshControl()
    {
      ToolStrip parent;

      parent = this.Owner;

      if (parent != null && parent.InvokeRequired)
      {
        // Invoke blocks until the refresh has run on the thread that owns the tool strip.
        parent.Invoke(new MethodInvoker(this._RefreshControl));
      }
      else
      {
        this._command.Bind(this);

        this.Minimum = this._command.Minimum;
        this.Maximum = this._command.Maximum;
        // Value is assigned after Minimum and Maximum so that it is checked against the range just
        // copied; the progress bar rejects a value outside that range.
        this.Value = this._command.Value;
      }
    }

    private void _SettingsChanged(object sender, EventArgs e)
    {
      ToolStrip parent;

      parent = this.Owner;

      if (parent != null && parent.InvokeRequired)
      {
        // Re-enters this handler on the owning thread, where the else branch does the refresh.
        parent.Invoke(new Action<object, EventArgs>(this._SettingsChanged), sender, e);
      }
      else
      {
        this._RefreshControl();
      }
    }

    #endregion Private Methods

    #region IToolbarButton Interface

    ICommand IUserInterfaceElement.Command
    {
      get { return this._command; }
    }

    IMenu IToolbarButton.Menu
    {
      get { throw new NotSupportedException(); }
    }

    IToolbar IToolbarButton.Parent
    {
      // Returns null when the bar has no owner, and throws InvalidCastException if the owner does
      // not implement IToolbar.
      get { return (IToolbar)this.Owner; }
    }

    bool IUserInterfaceElement.Visible
    {
      // Uses Available rather than Visible, because Visible also reads false while the owning
      // strip is hidden.
      get { return this.Available; }
      set { this.Available = value; }
    }

    string IUserInterfaceElement.Name
    {
      get { return this.Name; }
      set { this.Name = value; }
    }

    void IToolbarButton.Remove()
    {
      throw new NotSupportedException();
    }

    #endregion IToolbarButton Interface
  }
}
