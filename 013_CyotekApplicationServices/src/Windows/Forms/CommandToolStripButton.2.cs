/*
 * Wraps a command as a tool strip button. The constructor copies the command's text, image and UI
 * settings onto the button, subscribes to its visibility, selection and enabled changes, and
 * attaches the command. Each of those change events re-applies the command's state through
 * CommandHelper.UpdateUi on the owning tool strip's thread, and does nothing while the button has
 * no owner. A click that passes the checks pushes the checked state into the command and runs it.
 * Dispose removes the handlers so the command no longer refers to the button.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class CommandToolStripButton : ToolStripButton, IToolbarButton
  {
    #region Fields

    private ICommand _command;

    #endregion

    #region  Constructors 

    /// <summary>
    /// Leaves _command null, so OnClick does nothing and the IUserInterfaceElement.Command getter
    /// returns null.
    /// </summary>
    public CommandToolStripButton()
    {
    }

    public CommandToolStripButton(ICommand command)
      : this(command, false)
    {
    }

    public CommandToolStripButton(ICommand command, bool showLabel)
      : base(command.Text)
    {
      this._command = command;

      command.VisibleChanged += this.OnCommandPropertyChanged;
      command.SelectedChanged += this.OnCommandPropertyChanged;
      command.EnabledChanged += this.OnCommandPropertyChanged;

      CommandHelper.InitializeUi(this, command);

      if (command.SmallImage != null)
      {
        this.Image = command.SmallImage;
      }

      // showLabel chooses between an image-only button and one showing image and text; the
      // one-argument constructor passes false.
      this.DisplayStyle = showLabel ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;

      // Applies the command's state only if the button already has an owner tool strip; otherwise
      // nothing is applied here.
      this.UpdateProperties();

      command.Attach();
    }

    #endregion

    #region  Methods 

    protected override void Dispose(bool disposing)
    {
      if (disposing && this._command != null)
      {
        this._command.EnabledChanged -= this.OnCommandPropertyChanged;
        this._command.SelectedChanged -= this.OnCommandPropertyChanged;
        this._command.VisibleChanged -= this.OnCommandPropertyChanged;
        // Clearing the reference makes a later OnClick skip execution and keeps a second Dispose
        // call from unsubscribing again.
        this._command = null;
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Being async void, an exception from the command is not returned to the caller of OnClick; it is handed to
    /// the command manager, whose handler shows it.
    /// </summary>
    async protected override void OnClick(EventArgs e)
    {
      base.OnClick(e);

      ToolStripItem item = this.OwnerItem;

      // Runs the command only when it exists, its Validate call succeeds, it is enabled, and any
      // owning drop-down item is enabled as well; a top-level button has no OwnerItem, so item is
      // null.
      if (this._command != null && this._command.Validate() && ((IAction)this._command).Enabled && (item == null || item.Enabled))
      {
        // ToolStripButton toggles Checked inside base.OnClick when CheckOnClick is set, so the new
        // state is copied into the command before the command executes.
        if (this.CheckOnClick)
        {
          ((IAction)this._command).Selected = this.Checked;
        }

        await CommandHelper.ExecuteAsync(this._command, CommandSource.Ui);
      }
    }

    private void UpdateProperties()
    {
      ToolStrip strip = this.Owner;

      if (strip != null)
      {
        if (strip.InvokeRequired)
        {
          strip.Invoke(new MethodInvoker(this.UpdateProperties));
        }
        else
        {
          CommandHelper.UpdateUi(this._command, this);
        }
      }
    }

    private void OnCommandPropertyChanged(object sender, EventArgs e)
    {
      ToolStrip strip = this.Owner;

      if (strip != null)
      {
        if (strip.InvokeRequired)
        {
          // Re-enters this handler on the strip's thread with the same arguments, where it takes
          // the else branch.
          strip.Invoke(new Action<object, EventArgs>(this.OnCommandPropertyChanged), sender, e);
        }
        else
        {
          this.UpdateProperties();
        }
      }
    }

    #endregion

    void IToolbarButton.Remove()
    {
      throw new NotSupportedException();
    }

    ICommand IUserInterfaceElement.Command
    {
      get
      {
        return this._command;
      }
    }

    IMenu IToolbarButton.Menu
    {
      get
      {
        throw new NotSupportedException();
      }
    }

    IToolbar IToolbarButton.Parent
    {
      get
      {
        // With no owner this returns null; an owner that does not implement IToolbar makes the
        // cast throw InvalidCastException.
        return (IToolbar)this.Owner;
      }
    }

    string IUserInterfaceElement.Name
    {
      get
      {
        return this.Name;
      }
      set
      {
        this.Name = value;
      }
    }

    bool IUserInterfaceElement.Visible
    {
      get
      {
        return this.Visible;
      }
      set
      {
        this.Visible = value;
      }
    }
  }
}
