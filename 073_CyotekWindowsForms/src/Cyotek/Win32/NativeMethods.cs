/*
 * Declares Windows API entry points from user32, gdi32, kernel32, comctl32, shell32 and uxtheme,
 * with flag types taken from NativeConstants and structures from NativeStructs through the static
 * usings. Handles come back as IntPtr, and the caller owns what a create call returns. GDI objects
 * and DCs are freed through DeleteObject and DeleteDC, and icons through DestroyIcon. SendMessage
 * is overloaded so each message can marshal wParam and lParam as the type it needs, while every
 * overload reaches the same user32 export.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using static Cyotek.Win32.NativeConstants;
using static Cyotek.Win32.NativeStructs;

namespace Cyotek.Win32
{
  /// <summary>
  /// Windows API declarations called by this assembly.
  /// </summary>
  internal static class NativeMethods
  {
    #region Constants

    /// <summary>
    /// Flags for DrawIconEx's diFlags; DI_DEFAULTSIZE makes a zero width or height fall back to the
    /// system icon size.
    /// </summary>
    public const int DI_DEFAULTSIZE = 0x0008;

    public const int DI_NORMAL = 0x0003;

    /// <summary>
    /// Tree view messages sent through SendMessage; TVM_GETEDITCONTROL returns the label edit box
    /// while a label is being edited.
    /// </summary>
    public const int TVM_DELETEITEM = 0x1101;

    public const int TVM_GETEDITCONTROL = 0x110F;

    public const int TVM_SETEXTENDEDSTYLE = 0x112C;

    public const int WM_SETTEXT = 0x000C;

    #endregion Constants

    #region Methods

    /// <summary>
    /// With no CharSet given the string is marshalled as ANSI. MFT_SEPARATOR appends a divider, and
    /// its text is then ignored.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern bool AppendMenu(IntPtr hMenu, MFT uFlags, int uIDNewItem, string lpNewItem);

    /// <summary>
    /// Copies at equal size, while StretchBlt below scales source to destination; both take
    /// SourceCopy to copy pixels unchanged.
    /// </summary>
    [DllImport("gdi32.dll")]
    public static extern bool BitBlt(IntPtr hdc, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, RasterOperations dwRop);

    /// <summary>
    /// The bitmap matches the format of the DC passed, so pass a screen DC rather than a fresh
    /// memory DC; free it with DeleteObject.
    /// </summary>
    [DllImport("gdi32.dll")]
    public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int nWidth, int nHeight);

    /// <summary>
    /// Select a bitmap into the memory DC with SelectObject before drawing, reselect the returned
    /// old object before DeleteDC, and only then delete the bitmap.
    /// </summary>
    [DllImport("gdi32.dll")]
    public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

    /// <summary>
    /// The bitmaps in ICONINFO are copied, so the caller still deletes its own; the new icon is
    /// freed with DestroyIcon.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern IntPtr CreateIconIndirect(ref ICONINFO icon);

    [DllImport("gdi32.dll")]
    public static extern bool DeleteDC(IntPtr hdc);

    [DllImport("gdi32.dll")]
    public static extern bool DeleteObject(IntPtr hObject);

    [DllImport("user32.dll")]
    public static extern bool DestroyIcon(IntPtr hIcon);

    [DllImport("user32.dll")]
    public static extern bool DrawIconEx(IntPtr hdc, int xLeft, int yTop, IntPtr hIcon, int cxWidth, int cyWidth, int istepIfAniCur, IntPtr hbrFlickerFreeDraw, int diFlags);

    [DllImport("user32.dll")]
    public static extern IntPtr GetDlgItem(IntPtr hDlg, int nIDDlgItem);

    [DllImport("user32.dll")]
    public static extern IntPtr GetFocus();

    /// <summary>
    /// Fills ICONINFO with new copies of the icon's mask and colour bitmaps, which the caller must
    /// delete with DeleteObject.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern bool GetIconInfo(IntPtr hIcon, ref ICONINFO piconinfo);

    /// <summary>
    /// The colour is a COLORREF with red in the lowest byte, so pure red reads 0x000000FF.
    /// </summary>
    [DllImport("gdi32.dll")]
    public static extern uint GetPixel(IntPtr hdc, int nXPos, int nYPos);

    /// <summary>
    /// The size and mask fields of SCROLLINFO must be set before the call; fnBar takes SB_HORZ for
    /// the horizontal bar.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern bool GetScrollInfo(IntPtr hwnd, int fnBar, ref SCROLLINFO lpsi);

    /// <summary>
    /// Passing false returns the window menu for changing with AppendMenu or InsertMenuItem.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

    /// <summary>
    /// The count wraps to 0 about every 49.7 days; unsigned subtraction still gives the elapsed
    /// time across one wrap, so 5 - 4294967291 is 10 in uint arithmetic.
    /// </summary>
    [DllImport("kernel32.dll")]
    public static extern uint GetTickCount();

    /// <summary>
    /// The length field of WINDOWPLACEMENT must be set before the call.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern bool GetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);

    [DllImport("user32.dll")]
    public static extern bool GetWindowRect(IntPtr hWnd, ref RECT lpRect);

    /// <summary>
    /// Returns a new icon that the caller frees with DestroyIcon.
    /// </summary>
    [DllImport("comctl32.dll")]
    public static extern IntPtr ImageList_GetIcon(IntPtr himl, int i, ILD flags);

    /// <summary>
    /// MENUITEMINFO's size must be set and its MIIM mask picks the fields read; fByPosition true
    /// makes uItem a zero-based position, false a command ID.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    public static extern bool InsertMenuItem(IntPtr hMenu, int uItem, bool fByPosition, ref MENUITEMINFO lpmii);

    /// <summary>
    /// The name is an int, so the image is chosen by resource ordinal rather than by string.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    public static extern IntPtr LoadImage(IntPtr hinst, int lpszName, int uType, int cxDesired, int cyDesired, int fuLoad);

    /// <summary>
    /// Writes the class name into the builder, limited to cchType characters including the
    /// terminator, and returns the count copied.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    public static extern int RealGetWindowClass(IntPtr hwnd, StringBuilder pszType, int cchType);

    [DllImport("user32.dll")]
    public static extern bool ReleaseCapture();

    [DllImport("gdi32.dll")]
    public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

    /// <summary>
    /// Every SendMessage overload calls the same export and differs only in how the arguments are
    /// marshalled.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    public static extern IntPtr SendMessage(IntPtr hWnd, IntPtr msg, IntPtr wParam, IntPtr lParam);

    /// <summary>
    /// HandleRef keeps the owning managed object alive until the call returns.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    public static extern IntPtr SendMessage(HandleRef hWnd, int msg, IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    public static extern IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, IntPtr lParam);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, ref int lParam);

    /// <summary>
    /// The array goes as a pointer to its first element, as EM_SETTABSTOPS expects.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int[] lParam);

    /// <summary>
    /// The string goes as a pointer to a null-terminated UTF-16 copy.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, string lParam);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, string lParam);

    /// <summary>
    /// The builder is passed as a writable buffer whose contents come back after the call.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    public static extern int SendMessage(IntPtr hWnd, int msg, StringBuilder wParam, int lParam);

    /// <summary>
    /// HDITEM's mask (HDI flags) says which fields the header reads or fills.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref HDITEM lParam);

    [DllImport("user32.dll")]
    public static extern IntPtr SetCapture(IntPtr hWnd);

    [DllImport("user32.dll")]
    public static extern bool SetForegroundWindow(IntPtr hWnd);

    [DllImport("gdi32.dll")]
    public static extern uint SetPixel(IntPtr hdc, int x, int y, uint color);

    /// <summary>
    /// Returns the previous value, or 0 on failure.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern int SetWindowLong(IntPtr hWnd, GWL nIndex, int dwNewLong);

    /// <summary>
    /// With SWP NOACTIVATE the window is moved or sized without becoming active.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, SWP uFlags);

    /// <summary>
    /// Returns an HRESULT, 0 on success.
    /// </summary>
    [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
    public static extern int SetWindowTheme(IntPtr hWnd, string pszSubAppName, string pszSubIdList);

    /// <summary>
    /// SHARD_PATHW matches the Unicode string marshalled here.
    /// </summary>
    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    public static extern void SHAddToRecentDocs(SHARD uFlags, string pv);

    /// <summary>
    /// With PreserveSig the HRESULT is returned and ppv is valid only when it is 0; riid must hold
    /// IShellItem's interface ID.
    /// </summary>
    [DllImport("shell32.dll", CharSet = CharSet.Unicode, PreserveSig = true)]
    public static extern int SHCreateItemFromParsingName(string pszPath, IntPtr pbc, ref Guid riid, [MarshalAs(UnmanagedType.Interface)] out IShellItem ppv);

    /// <summary>
    /// The cbSize field of SHELLEXECUTEINFO must be set before the call.
    /// </summary>
    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    public static extern bool ShellExecuteEx(ref SHELLEXECUTEINFO lpExecInfo);

    /// <summary>
    /// cbFileInfo is the size of SHFILEINFO. With SHGFI_USEFILEATTRIBUTES the path need not exist,
    /// and FILE_ATTRIBUTE_DIRECTORY gets a folder icon.
    /// </summary>
    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    public static extern IntPtr SHGetFileInfo(string pszPath, FILE_ATTRIBUTE dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, SHGFI uFlags);

    /// <summary>
    /// The cbSize field of SHSTOCKICONINFO must be set; the call returns an HRESULT, and an icon
    /// from SHGSI_ICON is freed with DestroyIcon.
    /// </summary>
    [DllImport("shell32.dll")]
    public static extern int SHGetStockIconInfo(Cyotek.Windows.Forms.StockIcon siid, SHGSI uFlags, ref SHSTOCKICONINFO psii);

    [DllImport("gdi32.dll")]
    public static extern bool StretchBlt(IntPtr hdcDest, int nXOriginDest, int nYOriginDest, int nWidthDest, int nHeightDest, IntPtr hdcSrc, int nXOriginSrc, int nYOriginSrc, int nWidthSrc, int nHeightSrc, RasterOperations dwRop);

    [DllImport("user32.dll")]
    public static extern bool SystemParametersInfo(int uiAction, uint uiParam, ref int pvParam, uint fWinIni);

    /// <summary>
    /// Returns an HRESULT; pnButton receives the ID of the button pressed.
    /// </summary>
    [DllImport("comctl32.dll", CharSet = CharSet.Unicode)]
    public static extern int TaskDialog(IntPtr hWndParent, IntPtr hInstance, string pszWindowTitle, string pszMainInstruction, string pszContent, int dwCommonButtons, IntPtr pszIcon, out int pnButton);

    /// <summary>
    /// Also reports the chosen radio button and whether the verification box ended checked.
    /// </summary>
    [DllImport("comctl32.dll", CharSet = CharSet.Unicode)]
    public static extern int TaskDialogIndirect(ref TASKDIALOGCONFIG pTaskConfig, out int pnButton, out int pnRadioButton, out bool pfVerificationFlagChecked);

    /// <summary>
    /// The point is in screen coordinates and goes by value as a native POINT.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern IntPtr WindowFromPoint(Point point);

    #endregion Methods
  }
}
