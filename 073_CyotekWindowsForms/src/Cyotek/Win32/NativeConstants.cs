/*
 * Holds the Windows message numbers, flag values and indexes that NativeMethods and the COM
 * interfaces take, grouped into nested enums and static classes named after their Windows
 * prefixes. Enums marked Flags are meant to be OR-ed together, and several are based on uint to
 * match native DWORD parameters. Some values appear under two spellings, so either name reaches
 * the same number.
 */
using System;

namespace Cyotek.Win32
{
  /// <summary>
  /// Windows constants, messages and flags used by this assembly's P/Invoke calls.
  /// </summary>
  internal static class NativeConstants
  {
    #region Constants

    /// <summary>
    /// Cue banner messages: the CB_ pair serves combo boxes and the EM_ pair edit controls, with
    /// the set message taking the prompt text.
    /// </summary>
    public const int CB_GETCUEBANNER = 0x1704;

    public const int CB_SETCUEBANNER = 0x1703;

    public const int EM_GETCUEBANNER = 0x1502;

    public const int EM_SETCUEBANNER = 0x1501;

    /// <summary>
    /// Sent with the tab-stop count in wParam and an int array of positions in lParam, through the
    /// int[] SendMessage overload.
    /// </summary>
    public const int EM_SETTABSTOPS = 0x00CB;

    /// <summary>
    /// The set message takes a mask in wParam and the style bits in lParam, so LVS_EX_DOUBLEBUFFER
    /// can be switched alone without disturbing other styles.
    /// </summary>
    public const int LVM_GETEXTENDEDLISTVIEWSTYLE = 0x1037;

    public const int LVM_SETEXTENDEDLISTVIEWSTYLE = 0x1036;

    public const int LVS_EX_DOUBLEBUFFER = 0x00010000;

    /// <summary>
    /// The fnBar value GetScrollInfo takes for the horizontal bar.
    /// </summary>
    public const int SB_HORZ = 0;

    public const int WM_LBUTTONDOWN = 0x0201;

    public const int WM_NCLBUTTONDOWN = 0x00A1;

    #endregion Constants

    #region Nested Types

    /// <summary>
    /// Passed to SHGetFileInfo with SHGFI_USEFILEATTRIBUTES, so a path is given a file or folder
    /// icon from these attributes rather than from the disk.
    /// </summary>
    [Flags]
    public enum FILE_ATTRIBUTE : uint
    {
      FILE_ATTRIBUTE_DIRECTORY = 0x10,
      FILE_ATTRIBUTE_NORMAL = 0x80
    }

    [Flags]
    public enum FOS : uint
    {
      FOS_NOVALIDATE = 0x100,
      FOS_PICKFOLDERS = 0x20,
      FOS_FORCEFILESYSTEM = 0x40,
      FOS_NOTESTFILECREATE = 0x10000,
      FOS_DONTADDTORECENT = 0x2000000
    }

    /// <summary>
    /// The indexes are negative, so this enum keeps an int base; SetWindowLong takes it.
    /// </summary>
    public enum GWL
    {
      GWL_HWNDPARENT = -8,
      GWL_STYLE = -16
    }

    /// <summary>
    /// SORTUP and SORTDOWN each show a sort arrow on a header item; clearing both removes it.
    /// </summary>
    public static class HDF
    {
      public const int IMAGE = 0x0800;

      public const int SORTDOWN = 0x0200;

      public const int SORTUP = 0x0400;
    }

    public static class HDI
    {
      public const int HDI_HEIGHT = 0x0001;

      public const int HDI_FORMAT = 0x0004;

      public const int HDI_FILTER = 0x0100;

      /// <summary>
      /// FORMAT is the same value as HDI_FORMAT under a shorter name, like the HDM_ aliases below.
      /// </summary>
      public const int FORMAT = HDI_FORMAT;
    }

    public static class HDM
    {
      public const int GETITEMCOUNT = 0x1200;

      public const int GETITEM = 0x120B;

      public const int SETITEM = 0x120C;

      public const int SETFILTERCHANGETIMEOUT = 0x1216;

      public const int CLEARFILTER = 0x1218;

      public const int HDM_GETITEM = GETITEM;

      public const int HDM_SETITEM = SETITEM;

      public const int HDM_SETFILTERCHANGETIMEOUT = SETFILTERCHANGETIMEOUT;

      public const int HDM_CLEARFILTER = CLEARFILTER;
    }

    public static class HeaderStyles
    {
      public const int HDS_FILTERBAR = 0x0100;
    }

    public enum ILD
    {
      ILD_TRANSPARENT = 0x0001
    }

    /// <summary>
    /// LVM_SETIMAGELIST with LVSIL_SMALL sets a list view's small icons; TVM_SETIMAGELIST with
    /// TVSIL_NORMAL does the same for a tree view.
    /// </summary>
    public enum LVM
    {
      LVM_SETIMAGELIST = 0x1003
    }

    public enum LVSIL
    {
      LVSIL_SMALL = 1
    }

    /// <summary>
    /// Zero-valued flags add no bits when OR-ed, so MFT_STRING simply means MFT_SEPARATOR is
    /// absent.
    /// </summary>
    [Flags]
    public enum MFS : uint
    {
      MFS_ENABLED = 0
    }

    [Flags]
    public enum MFT : uint
    {
      MFT_STRING = 0,
      MFT_SEPARATOR = 0x800
    }

    /// <summary>
    /// Tells InsertMenuItem which MENUITEMINFO fields to read.
    /// </summary>
    [Flags]
    public enum MIIM : uint
    {
      MIIM_STATE = 0x1,
      MIIM_ID = 0x2,
      MIIM_STRING = 0x40,
      MIIM_FTYPE = 0x100
    }

    public enum RasterOperations
    {
      SourceCopy = 0x00CC0020
    }

    [Flags]
    public enum SEE_MASK : uint
    {
      SEE_MASK_INVOKEIDLIST = 0xC
    }

    public enum SHARD
    {
      SHARD_PATHW = 3
    }

    /// <summary>
    /// SHGFI_LARGEICON is 0, so large icons are the default unless SHGFI_SMALLICON is set. An icon
    /// returned through SHGFI_ICON must be freed with DestroyIcon.
    /// </summary>
    [Flags]
    public enum SHGFI : uint
    {
      SHGFI_LARGEICON = 0x0,
      SHGFI_SMALLICON = 0x1,
      SHGFI_OPENICON = 0x2,
      SHGFI_USEFILEATTRIBUTES = 0x10,
      SHGFI_ICON = 0x100,
      SHGFI_SYSICONINDEX = 0x4000,
      SHGFI_LINKOVERLAY = 0x8000
    }

    [Flags]
    public enum SHGSI : uint
    {
      SHGSI_LARGEICON = 0x0,
      SHGSI_SMALLICON = 0x1,
      SHGSI_ICON = 0x100
    }

    /// <summary>
    /// The value exceeds int.MaxValue, hence the uint base; it is the name kind that
    /// IShellItem.GetDisplayName takes.
    /// </summary>
    public enum SIGDN : uint
    {
      SIGDN_FILESYSPATH = 0x80058000
    }

    /// <summary>
    /// SW_SHOW is 5 while SHOWNORMAL is 1, so these names are not interchangeable.
    /// </summary>
    public enum SW
    {
      SW_SHOW = 5,
      SHOWNORMAL = 1,
      SHOWMINIMIZED = 2,
      SHOWMAXIMIZED = 3
    }

    [Flags]
    public enum SWP : uint
    {
      NOACTIVATE = 0x0010
    }

    [Flags]
    public enum TASKDIALOG_FLAGS
    {
      TDF_ENABLE_HYPERLINKS = 0x0001,
      /// <summary>
      /// Starts the task dialog's verification check box checked.
      /// </summary>
      TDF_VERIFICATION_FLAG_CHECKED = 0x0100
    }

    public enum TVM
    {
      TVM_SETIMAGELIST = 0x1109
    }

    public enum TVSIL
    {
      TVSIL_NORMAL = 0
    }

    public enum WindowMessage
    {
      WM_SYSCOMMAND = 0x0112
    }

    public enum WM
    {
      PAINT = 0x000F,
      SETREDRAW = 0x000B,
      NOTIFY = 0x004E,
      CONTEXTMENU = 0x007B,
      HSCROLL = 0x0114,
      VSCROLL = 0x0115,
      LBUTTONDBLCLK = 0x0203
    }

    [Flags]
    public enum WPF : uint
    {
      WPF_RESTORETOMAXIMIZED = 0x2
    }

    #endregion Nested Types
  }
}
