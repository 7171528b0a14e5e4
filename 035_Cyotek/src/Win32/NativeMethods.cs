/*
 * Declares the kernel32, shell32 and wintrust functions used for copying and moving files,
 * searching directories, loading resources, reading and writing INI files and checking signatures,
 * and adds small wrappers that shape their arguments and results. For declarations with
 * SetLastError, the caller can read Marshal.GetLastWin32Error after a failure, and GetErrorMessage
 * turns that code into text. FindFirstFile and FindFirstFileEx return SafeFindHandle, whose
 * release calls FindClose.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace Cyotek.Win32
{
  /// <summary>
  /// P/Invoke declarations of the Windows calls this library makes, plus small wrappers.
  /// </summary>
  internal static class NativeMethods
  {
    #region Constants

    /// <summary>
    /// Longest path Windows accepts, in characters, when the extended-length prefix is used; it
    /// caps the module-name buffer.
    /// </summary>
    private const int MaxLongPath = 32767;

    /// <summary>
    /// The classic MAX_PATH, used as the first buffer size.
    /// </summary>
    private const int MaxPath = 260;

    #endregion

    #region Delegates

    /// <summary>
    /// Windows calls this during CopyFileEx and MoveFileWithProgress with the running byte counts;
    /// its return value tells Windows whether to go on.
    /// </summary>
    public delegate int CopyProgressRoutine(long totalFileSize, long totalBytesTransferred, long streamSize, long streamBytesTransferred, int streamNumber, int callbackReason, IntPtr sourceFile, IntPtr destinationFile, IntPtr data);

    #endregion

    #region Externals

    /// <summary>
    /// Returns false on failure, and the reason is then in the last Win32 error.
    /// </summary>
    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool CopyFileEx(string lpExistingFileName, string lpNewFileName, CopyProgressRoutine lpProgressRoutine, IntPtr lpData, ref bool pbCancel, uint dwCopyFlags);

    [DllImport("kernel32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool DeviceIoControl(SafeFileHandle hDevice, int dwIoControlCode, ref short lpInBuffer, int nInBufferSize, IntPtr lpOutBuffer, int nOutBufferSize, ref int lpBytesReturned, IntPtr lpOverlapped);

    /// <summary>
    /// SHFileOperation returns its error code as the result instead of through the last error, so
    /// SetLastError is not set.
    /// </summary>
    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    public static extern int SHFileOperation(ref NativeStructs.SHFILEOPSTRUCT lpFileOp);

    [DllImport("kernel32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool FindClose(IntPtr hFindFile);

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern SafeFindHandle FindFirstFile(string lpFileName, out NativeStructs.WIN32_FIND_DATA lpFindFileData);

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern SafeFindHandle FindFirstFileEx(string lpFileName, NativeConstants.FINDEX_INFO_LEVELS fInfoLevelId, out NativeStructs.WIN32_FIND_DATA lpFindFileData, NativeConstants.FINDEX_SEARCH_OPS fSearchOp, IntPtr lpSearchFilter, int dwAdditionalFlags);

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool FindNextFile(SafeFindHandle hFindFile, out NativeStructs.WIN32_FIND_DATA lpFindFileData);

    /// <summary>
    /// lpName is pointer-sized so that an integer resource ID can be passed in place of a name
    /// string; the public FindResource below wraps it.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "FindResourceW", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern IntPtr FindResourceCore(IntPtr hModule, IntPtr lpName, string lpType);

    [DllImport("kernel32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool FreeLibrary(IntPtr hModule);

    [DllImport("kernel32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool FreeResource(IntPtr hResData);

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern int GetModuleFileName(HandleRef hModule, StringBuilder lpFilename, int nSize);

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern IntPtr LoadLibraryEx(string lpFileName, IntPtr hFile, uint dwFlags);

    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern IntPtr LoadResource(IntPtr hModule, IntPtr hResInfo);

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool MoveFileWithProgress(string lpExistingFileName, string lpNewFileName, CopyProgressRoutine lpProgressRoutine, IntPtr lpData, uint dwFlags);

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool SetDllDirectory(string lpPathName);

    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern uint SizeofResource(IntPtr hModule, IntPtr hResInfo);

    /// <summary>
    /// WinVerifyTrust returns its status as the result, so SetLastError is off.
    /// </summary>
    [DllImport("wintrust.dll", CharSet = CharSet.Unicode, SetLastError = false)]
    public static extern uint WinVerifyTrust(IntPtr hWnd, IntPtr pgActionID, IntPtr pWVTData);

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);

    #endregion

    #region Methods

    public static IntPtr FindResource(IntPtr hModule, int resourceId, string resourceType)
    {
      // new IntPtr(resourceId) is the MAKEINTRESOURCE form that Windows reads as an ID instead of
      // a name; ID 1 becomes a pointer value of 1.
      return FindResourceCore(hModule, new IntPtr(resourceId), resourceType);
    }

    public static string GetErrorMessage(int errorCode)
    {
      // Win32Exception looks up the system message text for the code.
      return new Win32Exception(errorCode).Message;
    }

    public static string GetIniString(string fileName, string section, string key, string defaultValue)
    {
      StringBuilder buffer;

      // The value read is limited to what fits in 1024 characters.
      buffer = new StringBuilder(1024);
      // The returned character count is not checked; a missing key gives defaultValue.
      GetPrivateProfileString(section, key, defaultValue, buffer, buffer.Capacity, fileName);

      return buffer.ToString();
    }

    /// <summary>
    /// The full file name of the module, growing the buffer until a long path fits.
    /// </summary>
    public static StringBuilder GetModuleFileNameLongPath(HandleRef hModule)
    {
      StringBuilder buffer;
      int length;

      buffer = new StringBuilder(MaxPath);
      length = GetModuleFileName(hModule, buffer, buffer.Capacity);

      // GetModuleFileName returns the buffer size when the name was cut short, so a full buffer
      // means it should try again. The capacity grows 260, 520, 1040 ... 16640 and then stops at
      // 32767.
      while (length == buffer.Capacity && buffer.Capacity < MaxLongPath)
      {
        buffer.EnsureCapacity(Math.Min(buffer.Capacity * 2, MaxLongPath));
        length = GetModuleFileName(hModule, buffer, buffer.Capacity);
      }

      // Trims the builder to the characters actually written.
      buffer.Length = length;

      return buffer;
    }

    #endregion
  }
}
