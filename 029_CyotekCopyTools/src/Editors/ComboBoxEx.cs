/*
 * Extends an image combo box so its selection start and length stay readable after the control
 * loses focus. When the handle is created, a nested NativeWindow subclasses the combo's inner edit
 * box. Whenever that edit box loses focus or receives new text, the hook asks it for the current
 * selection and stores it in two cached fields. The public selection properties read the live
 * values while focused and the cached ones otherwise, and their setters update both.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Cyotek.Win32;

namespace Cyotek.CopyTools.Editors
{
  /// <summary>
  /// Expansion of standard Combobox functionality
  /// </summary>
  /// <seealso cref="Cyotek.Windows.Forms.ImageComboBox" />
  public sealed class ComboBoxEx : Windows.Forms.ImageComboBox
  {
    #region Fields

    /// <summary>
    /// Last selection copied from the edit box; refreshed only by the edit-window hook, the public
    /// setters or the internal cached properties.
    /// </summary>
    private int _selectionLength;

    private int _selectionStart;

    #endregion Fields

    #region Public Properties

    public int SelectionLength
    {
      // While the control is unfocused, the cached copy is returned instead of the live base
      // value.
      get => this.Focused ? base.SelectionLength : this._selectionLength;
      set
      {
        base.SelectionLength = value;
        this._selectionLength = value;
      }
    }

    public int SelectionStart
    {
      get => this.Focused ? base.SelectionStart : this._selectionStart;
      set
      {
        base.SelectionStart = value;
        this._selectionStart = value;
      }
    }

    #endregion Public Properties

    #region Internal Properties

    internal int CachedSelectionLength
    {
      get => this._selectionLength;
      set => this._selectionLength = value;
    }

    internal int CachedSelectionStart
    {
      get => this._selectionStart;
      set => this._selectionStart = value;
    }

    #endregion Internal Properties

    #region Private Properties

    private ComboBoxEditWindow _window { get; set; }

    #endregion Private Properties

    #region Protected Methods

    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);

      // A new hook is created each time a handle is created, so a recreated handle gets its own
      // subclass of the new edit child.
      this._window = new ComboBoxEditWindow(this);
    }

    #endregion Protected Methods

    #region  Classes

    internal class ComboBoxEditWindow : NativeWindow
    {
      #region Constants

      private const int EM_GETSEL = 0x00B0;

      #endregion Constants

      #region Public Constructors

      public ComboBoxEditWindow(ComboBoxEx owner)
      {
        NativeStructs.COMBOBOXINFO info = new NativeStructs.COMBOBOXINFO();

        this.Owner = owner;

        info.cbSize = Marshal.SizeOf(info);

        // If the query fails, no handle is assigned and no messages are intercepted, so the cache
        // holds whatever the setters last wrote.
        if (NativeMethods.GetComboBoxInfo(owner.Handle, ref info))
        {
          this.AssignHandle(info.hwndEdit);
        }
      }

      #endregion Public Constructors

      #region Public Properties

      public ComboBoxEx Owner { get; protected set; }

      #endregion Public Properties

      #region Protected Methods

      protected override void WndProc(ref Message m)
      {
        NativeConstants.WM msg = (NativeConstants.WM)m.Msg;

        if (msg == NativeConstants.WM.KILLFOCUS)
        {
          this.RememberSelection();
        }
        else if (msg == NativeConstants.WM.SETTEXT)
        {
          this.RememberSelection();
        }

        base.WndProc(ref m);
      }

      #endregion Protected Methods

      #region Private Methods

      private void RememberSelection()
      {
        int start;
        int end;
        IntPtr startPtr = IntPtr.Zero;
        IntPtr endPtr = IntPtr.Zero;

        // EM_GETSEL writes the start and end character positions of the selection into the two
        // referenced values.
        NativeMethods.SendMessage(this.Handle, EM_GETSEL, ref startPtr, ref endPtr);
        start = startPtr.ToInt32();
        end = endPtr.ToInt32();

        this.Owner.CachedSelectionStart = start;
        // The edit box reports an end position, so the length is derived from it: a start of 2 and
        // an end of 7 give a length of 5.
        this.Owner.CachedSelectionLength = end - start;
      }

      #endregion Private Methods
    }

    #endregion  Classes
  }
}
