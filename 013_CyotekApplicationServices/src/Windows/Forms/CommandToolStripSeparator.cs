/*
 * Puts a separator that is tied to a command into a menu or tool strip. The command's Bind can
 * then act on it whenever the command's enabled, selected, text, image or visibility state
 * changes. The command constructor subscribes to those five events, binds once and then calls
 * Attach. Each later event rebinds, marshalling through the owning ToolStrip when it is raised off
 * that strip's thread. The parameterless constructor leaves no command, which is why Dispose
 * checks for null before detaching. Several IMenuItem members throw NotSupportedException.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class CommandToolStripSeparator : ToolStripSeparator, IMenuItem
  {
    #region Static Fields

    /// <summary>
    /// Shared key under which Popup handlers are stored in the component's Events list, so no
    /// delegate field is needed per instance.
    /// </summary>
    private static readonly object _popupEventKey = new object();

    #endregion Static Fields

    #region Instance Fields

    private ICommand _command;

    /// <summary>
    /// Held only for the public Checked property; nothing here draws it or passes it back to the
    /// command.
    /// </summary>
    private bool _isChecked;

    #endregion Instance Fields

    #region Public Constructors

    public CommandToolStripSeparator()
    {
    }

    public CommandToolStripSeparator(ICommand command)
      : this()
    {
      this._command = command;

      this._command.EnabledChanged += this._SettingsChanged;
      this._command.SelectedChanged += this._SettingsChanged;
      this._command.TextChanged += this._SettingsChanged;
      this._command.SmallImageChanged += this._SettingsChanged;
      this._command.VisibleChanged += this._SettingsChanged;

      // Owner is null during construction, so binding happens synchronously here.
      this._RefreshMenuItem();

      command.Attach();
    }

    #endregion Public Constructors

    #region Public Properties

    public bool Checked
    {
      get { return this._isChecked; }
      // The explicit IMenuItem.Checked below throws instead of using this value.
      set { this._isChecked = value; }
    }

    #endregion Public Properties

    #region Public Events

    [Category("Action")]
    public event EventHandler Popup
    {
      add { this.Events.AddHandler(CommandToolStripSeparator._popupEventKey, value); }
      remove { this.Events.RemoveHandler(CommandToolStripSeparator._popupEventKey, value); }
    }

    #endregion Public Events

    #region Protected Methods

    protected override void Dispose(bool disposing)
    {
      // Runs whether or not disposing is true, and nulls the field so that a second Dispose skips
      // the detaching.
      if (this._command != null)
      {
        this._command.EnabledChanged -= this._SettingsChanged;
        this._command.TextChanged -= this._SettingsChanged;
        this._command.SmallImageChanged -= this._SettingsChanged;
        this._command.VisibleChanged -= this._SettingsChanged;
        this._command.SelectedChanged -= this._SettingsChanged;
        this._command = null;
      }

      base.Dispose(disposing);
    }

    protected virtual void OnPopup(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[CommandToolStripSeparator._popupEventKey];

      // Does nothing when no Popup handler is registered.
      handler?.Invoke(this, e);
    }

    #endregion Protected Methods

    #region Private Methods

    private void _RefreshMenuItem()
    {
      ToolStrip parent;

      parent = this.Owner;

      if (parent != null && parent.InvokeRequired)
      {
        parent.Invoke(new MethodInvoker(this._RefreshMenuItem));
      }
      else
      {
        // Only the command's Bind updates this item; no properties are copied here.
        this._command.Bind(this);
      }
    }

    private void _SettingsChanged(object sender, EventArgs e)
    {
      ToolStrip parent;

      parent = this.Owner;

      if (parent != null && parent.InvokeRequired)
      {
        // Invoke blocks until the handler has run again on the owning thread.
        parent.Invoke(new Action<object, EventArgs>(this._SettingsChanged), sender, e);
      }
      else
      {
        this._RefreshMenuItem();
      }
    }

    #endregion Private Methods

    #region IMenuItem Interface

    public void Remove()
    {
      throw new NotSupportedException();
    }

    public ICommand Command
    {
      get { return this._command; }
    }

    bool IMenuItem.Checked
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    IMenu IMenuItem.Parent
    {
      // OwnerItem is the item whose drop-down holds this separator; this gives null when there is
      // no owner item and throws if that item does not implement IMenu.
      get { return (IMenu)this.OwnerItem; }
    }

    Keys IMenuItem.ShortcutKeys
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    bool IUserInterfaceElement.Visible
    {
      get { return this.Available; }
      set { this.Available = value; }
    }

    string IUserInterfaceElement.Name
    {
      get { return this.Name; }
      set { this.Name = value; }
    }

    #endregion IMenuItem Interface
  }
}
