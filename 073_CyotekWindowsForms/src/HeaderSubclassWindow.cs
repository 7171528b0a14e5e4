/*
 * Subclasses the header child of a ListView so its filter bar can be switched on and off, and
 * reads back each column's filter type and text. The constructor attaches to the list view's child
 * with control ID 0, which makes NativeWindow call OnHandleChange. That runs UpdateFiltering while
 * _filtering is still false. The Filtering assignment that follows then applies the requested
 * state through the same method. All reads are HDM_GETITEM messages sent to the attached handle,
 * so they need that handle to be assigned.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using Cyotek.Win32;
using static Cyotek.Win32.NativeConstants;
using static Cyotek.Win32.NativeStructs;

namespace Cyotek.Windows.Forms
{
  internal class HeaderSubclassWindow : NativeWindow
  {
    #region  Fields

    /// <summary>
    /// Used only in the constructor, to find the header window from the list view's handle.
    /// </summary>
    private readonly ListView _listView;

    /// <summary>
    /// The requested filter bar state, which UpdateFiltering compares with the live HDS_FILTERBAR
    /// style bit.
    /// </summary>
    private bool _filtering;

    /// <summary>
    /// A reused buffer for the header-height round trip in UpdateFiltering; only its HDI_HEIGHT
    /// part is requested and written.
    /// </summary>
    private HDITEM _hdi;

    private FileDialogHelper _filterButtonClick;

    private SortArrowHelper _filterChanged;

    #endregion

    #region  Constructors

    public HeaderSubclassWindow(ListView listView, bool filtering)
    {
      _listView = listView;

      // Reading _listView.Handle creates the list view's window if it does not exist yet; the
      // child with control ID 0 is taken as the header.
      IntPtr handle = NativeMethods.GetDlgItem(_listView.Handle, 0);
      this.AssignHandle(handle);

      this.FilterButtonClick = new FileDialogHelper(this);
      this.FilterChanged = new SortArrowHelper(this);

      // This runs after AssignHandle, whose handle-change pass already ran with _filtering false.
      // A true value here differs and triggers UpdateFiltering again, while false causes no second
      // pass.
      this.Filtering = filtering;
    }

    #endregion

    #region  Properties

    public FileDialogHelper FilterButtonClick
    {
      get => _filterButtonClick;

      private set
      {
        _filterButtonClick = value;
      }
    }

    public SortArrowHelper FilterChanged
    {
      get => _filterChanged;

      private set
      {
        _filterChanged = value;
      }
    }

    /// <summary>
    /// The filter type of each column's filter edit, as a data type.
    /// </summary>
    public ColumnDataType[] ColumnDataTypes
    {
      get
      {
        ColumnDataType[] result;

        // There is one entry per header item, so the array is empty when there are no columns.
        result = new ColumnDataType[this.GetItemCount()];

        for (int i = 0; i < result.Length; i++)
        {
          HDITEM item;

          item = new HDITEM { mask = HDI.HDI_FILTER };
          NativeMethods.SendMessage(this.Handle, HDM.HDM_GETITEM, new IntPtr(i), ref item);
          // Only the low two bits of the filter type are tested: 1 maps to Number, 2 maps to Date,
          // and 0 or 3 map to String.
          result[i] = (item.type & 0x3) == 1 ? ColumnDataType.Number : (item.type & 0x3) == 2 ? ColumnDataType.Date : ColumnDataType.String;
        }

        return result;
      }
    }

    /// <summary>
    /// The text typed in each column's filter edit.
    /// </summary>
    public string[] FilterTexts
    {
      get
      {
        string[] result;

        result = new string[this.GetItemCount()];

        for (int i = 0; i < result.Length; i++)
        {
          HDTEXTFILTER filter;
          HDITEM item;
          IntPtr filterPointer;

          // 512 bytes holds the 256 UTF-16 characters given as cchTextMax, so the header can fill
          // the whole buffer.
          filter = new HDTEXTFILTER { pszText = Marshal.AllocHGlobal(512), cchTextMax = 256 };
          filterPointer = Marshal.AllocHGlobal(Marshal.SizeOf(filter));

          try
          {
            // The header reads the filter descriptor from unmanaged memory, so the struct is
            // copied there and pvFilter points at the copy. Both copies share the same text buffer
            // pointer, which is why filter.pszText can be read after the call.
            Marshal.StructureToPtr(filter, filterPointer, false);
            item = new HDITEM { mask = HDI.HDI_FILTER, type = 0, pvFilter = filterPointer };
            NativeMethods.SendMessage(this.Handle, HDM.HDM_GETITEM, new IntPtr(i), ref item);
            result[i] = Marshal.PtrToStringUni(filter.pszText);
          }
          finally
          {
            // Both blocks are freed even if the message or the string read throws, so no pass of
            // the loop leaks unmanaged memory.
            Marshal.FreeHGlobal(filter.pszText);
            Marshal.FreeHGlobal(filterPointer);
          }
        }

        return result;
      }
    }

    public bool Filtering
    {
      get => _filtering;

      set
      {
        bool filtering;

        filtering = _filtering;

        // Assigning the current value does nothing, so UpdateFiltering runs only on an actual
        // change.
        if (filtering != value)
        {
          _filtering = value;
          this.UpdateFiltering();
        }
      }
    }

    #endregion

    #region  Instance Methods

    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
    protected override void OnHandleChange()
    {
      base.OnHandleChange();

      // A zero handle means the window was released, so there is no header to restyle.
      if (this.Handle != IntPtr.Zero)
      {
        this.UpdateFiltering();
      }
    }

    private int GetItemCount()
    {
      return NativeMethods.SendMessage(this.Handle, HDM.GETITEMCOUNT, IntPtr.Zero, IntPtr.Zero).ToInt32();
    }

    private void UpdateFiltering()
    {
      int flags;
      IntPtr flagsPointer;
      HandleRef handle;

      handle = new HandleRef(this, this.Handle);
      flagsPointer = Win32Interop.GetWindowLong(handle, GWL.GWL_STYLE);
      flags = flagsPointer.ToInt32();

      // The style changes only when the style bit and _filtering disagree; when they match, the
      // method skips straight to the timeout and clear steps.
      if (((flags & HeaderStyles.HDS_FILTERBAR) != 0) != _filtering)
      {
        if (_filtering)
        {
          flags |= HeaderStyles.HDS_FILTERBAR;
        }
        else
        {
          // Inside this branch the bit is known to be set, so the XOR clears it.
          flags ^= HeaderStyles.HDS_FILTERBAR;
        }

        // SetWindowLong returns the previous style, so 0 is a failure only when that style was not 0
        if (NativeMethods.SetWindowLong(this.Handle, GWL.GWL_STYLE, flags) == 0 && flagsPointer != IntPtr.Zero)
        {
          throw new Win32Exception();
        }

        // Item 0's height is nudged by one pixel, up when the bar is turned on and down when it is
        // turned off, so an on-then-off pair leaves the height where it started.
        _hdi.mask = HDI.HDI_HEIGHT;
        NativeMethods.SendMessage(this.Handle, HDM.HDM_GETITEM, IntPtr.Zero, ref _hdi);
        _hdi.cxy = _hdi.cxy + (_filtering ? 1 : -1);
        NativeMethods.SendMessage(this.Handle, HDM.HDM_SETITEM, IntPtr.Zero, ref _hdi);
      }

      // This and the clear below run on every call, even when the style already matched.
      NativeMethods.SendMessage(this.Handle, HDM.HDM_SETFILTERCHANGETIMEOUT, IntPtr.Zero, new IntPtr(500));

      // An index of -1 clears the filters of every column, so each style or handle change starts
      // with empty filter text.
      NativeMethods.SendMessage(this.Handle, HDM.HDM_CLEARFILTER, new IntPtr(-1), IntPtr.Zero);
    }

    #endregion
  }
}
