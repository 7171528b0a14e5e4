using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Cyotek.Windows.Forms;

namespace Cyotek.Win32
{
  /// <summary>
  /// Windows structures marshalled by this assembly's P/Invoke calls.
  /// </summary>
  internal static class NativeStructs
  {
    #region Nested Types

    public delegate int TaskDialogCallback(IntPtr hwnd, uint msg, nuint wParam, IntPtr lParam, IntPtr refData);

    [StructLayout(LayoutKind.Sequential)]
    public struct HDITEM
    {
      public int mask;
      public int cxy;
      public IntPtr pszText;
      public IntPtr hbm;
      public int cchTextMax;
      public int fmt;
      public IntPtr lParam;
      public int iImage;
      public int iOrder;
      public uint type;
      public IntPtr pvFilter;
      public uint state;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct HDTEXTFILTER
    {
      public IntPtr pszText;
      public int cchTextMax;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct ICONINFO
    {
      public bool fIcon;
      public int xHotspot;
      public int yHotspot;
      public IntPtr hbmMask;
      public IntPtr hbmColor;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct MENUITEMINFO
    {
      public int cbSize;
      public NativeConstants.MIIM fMask;
      public NativeConstants.MFT fType;
      public NativeConstants.MFS fState;
      public int wID;
      public IntPtr hSubMenu;
      public IntPtr hbmpChecked;
      public IntPtr hbmpUnchecked;
      public IntPtr dwItemData;
      public IntPtr dwTypeData;
      public int cch;
      public IntPtr hbmpItem;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NMHDFILTERBTNCLICK
    {
      public NMHDR hdr;
      public int iItem;
      public RECT rc;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NMHDR
    {
      public IntPtr hwndFrom;
      public IntPtr idFrom;
      public int code;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NMHEADER
    {
      public NMHDR hdr;
      public int iItem;
      public int iButton;
      public IntPtr pitem;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
      public int x;
      public int y;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
      public int left;
      public int top;
      public int right;
      public int bottom;

      public Rectangle ToRectangle()
      {
        return Rectangle.FromLTRB(this.left, this.top, this.right, this.bottom);
      }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct SCROLLINFO
    {
      public uint cbSize;
      public uint fMask;
      public int nMin;
      public int nMax;
      public uint nPage;
      public int nPos;
      public int nTrackPos;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct SHELLEXECUTEINFO
    {
      public int cbSize;
      public uint fMask;
      public IntPtr hwnd;
      public string lpVerb;
      public string lpFile;
      public string lpParameters;
      public string lpDirectory;
      public int nShow;
      public IntPtr hInstApp;
      public IntPtr lpIDList;
      public string lpClass;
      public IntPtr hkeyClass;
      public uint dwHotKey;
      public IntPtr hIcon;
      public IntPtr hProcess;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct SHFILEINFO
    {
      public IntPtr hIcon;
      public int iIcon;
      public uint dwAttributes;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
      public string szDisplayName;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
      public string szTypeName;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct SHSTOCKICONINFO
    {
      public int cbSize;
      public IntPtr hIcon;
      public int iSysImageIndex;
      public int iIcon;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
      public string szPath;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
    public struct TASKDIALOGCONFIG
    {
      public uint cbSize;
      public IntPtr hwndParent;
      public IntPtr hInstance;
      public NativeConstants.TASKDIALOG_FLAGS dwFlags;
      public TaskDialogButtons dwCommonButtons;
      public string pszWindowTitle;
      public IntPtr MainIcon;
      public string pszMainInstruction;
      public string pszContent;
      public uint cButtons;
      public IntPtr pButtons;
      public int nDefaultButton;
      public uint cRadioButtons;
      public IntPtr pRadioButtons;
      public int nDefaultRadioButton;
      public string pszVerificationText;
      public string pszExpandedInformation;
      public string pszExpandedControlText;
      public string pszCollapsedControlText;
      public IntPtr FooterIcon;
      public string pszFooter;
      public TaskDialogCallback pfCallback;
      public IntPtr lpCallbackData;
      public uint cxWidth;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct TCHITTESTINFO
    {
      public POINT pt;
      public uint flags;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct WINDOWPLACEMENT
    {
      public uint length;
      public uint flags;
      public uint showCmd;
      public POINT ptMinPosition;
      public POINT ptMaxPosition;
      public RECT rcNormalPosition;
    }

    #endregion Nested Types
  }
}
