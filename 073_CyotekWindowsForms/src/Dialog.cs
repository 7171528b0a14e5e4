using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Base for dialog based forms.
  /// </summary>
  /// <remarks>
  /// <para>Sets the following properties: FormBorderStyle = FixedDialog; ShowInTaskbar = false; MaximizeBox = false; MinimizeBox = false; ShowIcon = false; StartPosition = CenterParent.</para>
  /// </remarks>
  /// <exclude />
  public class Dialog : CyotekForm
  {
    #region Constructors

    public Dialog()
    {
      // The wait cursor stays until the dialog is first shown; OnShown restores it.
      Cursor.Current = Cursors.WaitCursor;
      this.SuspendLayout();

      // Designed at a 6x13 font unit; AutoScaleMode.Font rescales the size for other fonts and DPI
      // settings.
      this.ClientSize = new Size(349, 214);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.AutoScaleMode = AutoScaleMode.Font;
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      // false skips a layout pass because the form has no child controls yet.
      this.ResumeLayout(false);
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets or sets the border style of the form.
    /// </summary>
    [DefaultValue(typeof(FormBorderStyle), "FixedDialog")]
    public new FormBorderStyle FormBorderStyle
    {
      get
      {
        return base.FormBorderStyle;
      }
      set
      {
        base.FormBorderStyle = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the maximize button is displayed in the caption bar of the form.
    /// </summary>
    [DefaultValue(false)]
    public new bool MaximizeBox
    {
      get
      {
        return base.MaximizeBox;
      }
      set
      {
        base.MaximizeBox = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the minimize button is displayed in the caption bar of the form.
    /// </summary>
    [DefaultValue(false)]
    public new bool MinimizeBox
    {
      get
      {
        return base.MinimizeBox;
      }
      set
      {
        base.MinimizeBox = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the form displays an icon in the title bar of the form.
    /// </summary>
    /// <returns>
    /// true to display an icon in the title bar of the form; otherwise, false.
    /// </returns>
    [DefaultValue(false)]
    public new bool ShowIcon
    {
      get
      {
        return base.ShowIcon;
      }
      set
      {
        base.ShowIcon = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the form is displayed in the Windows taskbar.
    /// </summary>
    /// <returns>
    ///   true to display the form in the Windows taskbar at run time; otherwise, false.
    /// </returns>
    [DefaultValue(false)]
    public new bool ShowInTaskbar
    {
      get
      {
        return base.ShowInTaskbar;
      }
      set
      {
        base.ShowInTaskbar = value;
      }
    }

    /// <summary>Gets or sets the starting position of the form at run time.</summary>
    [DefaultValue(typeof(FormStartPosition), "CenterParent")]
    public new FormStartPosition StartPosition
    {
      get
      {
        return base.StartPosition;
      }
      set
      {
        base.StartPosition = value;
      }
    }

    #endregion Properties

    #region Methods

    public static bool Run<T>() where T : Form, new()
    {
      bool result;

      using (T dialog = new T())
      {
        // A null owner lets ShowDialog use the currently active window.
        result = Dialog.Run(null, dialog);
      }

      return result;
    }

    /// <summary>
    /// Shows this dialog modally, with the active form as its owner.
    /// </summary>
    /// <returns><c>true</c> of the user clicks OK; otherwise <c>false</c>.</returns>
    public bool Run()
    {
      // ActiveForm can be null when the application is not in the foreground, leaving the dialog
      // without an owner.
      return this.Run(Form.ActiveForm);
    }

    /// <summary>
    /// Shows this dialog modally, with the specified form as its owner.
    /// </summary>
    /// <param name="parent">The window that will own this form.</param>
    /// <returns><c>true</c> of the user clicks OK; otherwise <c>false</c>.</returns>
    public bool Run(IWin32Window parent)
    {
      return Dialog.Run(parent, this);
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
      base.OnKeyUp(e);

      // F1 is handled on key up only if nothing earlier has handled it, so child controls can use
      // F1 first.
      if (e.KeyData == Keys.F1 && !e.Handled)
      {
        e.Handled = true;
        this.PerformHelpButtonClick();
      }
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      Cursor.Current = Cursors.Default;
    }

    private static bool Run(IWin32Window parent, Form form)
    {
      bool result;

      // A dialog has to be shown on its owner's UI thread, so calls from other threads are
      // marshalled to the owner form.
      if (parent is Form control && control.InvokeRequired)
      {
        result = (bool)control.Invoke(new Func<IWin32Window, Form, bool>(Run), parent, form);
      }
      else
      {
        Cursor.Current = Cursors.WaitCursor;
        // Cancel, closing the window and every other result count as false.
        result = form.ShowDialog(parent) == DialogResult.OK;
        // Not reached if ShowDialog throws, so the wait cursor may stay set.
        Cursor.Current = Cursors.Default;
      }

      return result;
    }

    #endregion Methods
  }
}
