/*
 * Hosts the native Win32 command link button inside a WinForms Button. Setting FlatStyle.System in
 * the constructor lets the operating system draw the control, and CreateParams adds the command
 * link style bit when the native window is created. The note text is not stored on the managed
 * side and is read from and written to the window with SendMessage. The shield flag is kept in a
 * field and is also sent to the window.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Cyotek.ExceptionHandler
{
  internal sealed class CommandLinkButton : Button
  {
    #region Fields

    private bool _showShield;

    #endregion
    
    #region Constructors

    public CommandLinkButton()
    {
      // System style hands painting to the native button class; without it WinForms draws the
      // button itself, and the command link style is not shown.
      this.FlatStyle = FlatStyle.System;
    }

    #endregion

    #region Properties

    [DefaultValue("")]
    [Category("Command Link")]
    [Description("Gets or sets the note text of the command link.")]
    public string Note
    {
      get { return this.GetNote(); }
      set { this.SetNote(value); }
    }

    [DefaultValue(false)]
    [Category("Command Link")]
    [Description("Gets or sets the shield icon visibility of the command link.")]
    public bool ShieldIcon
    {
      get
      {
        return _showShield;
      }
      set
      {
        _showShield = value;

        // Reading Handle creates the native window if needed, so the flag reaches the control even
        // when it is set before the button is shown.
        NativeMethods.SendMessage(new HandleRef(this, this.Handle), NativeMethods.BCM_SETSHIELD, IntPtr.Zero, _showShield);
      }
    }

    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams cp = base.CreateParams;

        // BS_COMMANDLINK = 0x0000000E
        cp.Style = cp.Style | 0x0000000E;

        return cp;
      }
    }

    protected override Size DefaultSize
    {
      get { return new Size(180, 60); }
    }

    #endregion
    
    #region Private Methods

    private string GetNote()
    {
      StringBuilder text;
      int length;

      // Get the length +1 for the null terminator
      length = NativeMethods.SendMessage(new HandleRef(this, this.Handle), NativeMethods.BCM_GETNOTELENGTH, IntPtr.Zero, IntPtr.Zero) + 
               1; 

      // The length, which includes the terminator, sets the buffer's capacity, and the same count
      // is passed by reference. For example, a 10-character note gives a capacity of 11.
      text = new StringBuilder(length);

      NativeMethods.SendMessage(new HandleRef(this, this.Handle), NativeMethods.BCM_GETNOTE, ref length, text);

      return text.ToString();
    }
    private void SetNote(string text)
    {
      // The note lives only in the native window, which the Handle read creates on demand.
      NativeMethods.SendMessage(new HandleRef(this, this.Handle), NativeMethods.BCM_SETNOTE, IntPtr.Zero, text);
    }

    #endregion
  }
}
