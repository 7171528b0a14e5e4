/*
 * Declares the shell's common file dialog as a COM interface. The runtime calls its methods by
 * vtable slot, so their order must stay exactly as declared; moving one makes calls land on the
 * wrong native method. Methods without PreserveSig turn a failing HRESULT into a COMException.
 * Show and GetResult return the HRESULT instead, so a cancelled dialog comes back as a failure
 * code rather than an exception.
 */
using System;
using System.Runtime.InteropServices;

namespace Cyotek.Win32
{
  /// <summary>
  /// The shell's common item dialog (COM); every slot of the vtable is declared in order.
  /// </summary>
  [ComImport]
  [Guid("42f85136-db7e-439c-85f1-e4075d135fc8")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IFileDialog
  {
    [PreserveSig]
    int Show(IntPtr parent);

    void SetFileTypes(uint cFileTypes, IntPtr rgFilterSpec);

    void SetFileTypeIndex(uint iFileType);

    void GetFileTypeIndex(out uint piFileType);

    void Advise(IntPtr pfde, out uint pdwCookie);

    void Unadvise(uint dwCookie);

    /// <summary>
    /// Takes OR-ed FOS flags; for example FOS_PICKFOLDERS | FOS_FORCEFILESYSTEM is 0x60, a folder
    /// picker limited to file system items.
    /// </summary>
    void SetOptions(NativeConstants.FOS fos);

    void GetOptions(out NativeConstants.FOS pfos);

    void SetDefaultFolder(IShellItem psi);

    void SetFolder(IShellItem psi);

    void GetFolder(out IShellItem ppsi);

    void GetCurrentSelection(out IShellItem ppsi);

    void SetFileName([MarshalAs(UnmanagedType.LPWStr)] string pszName);

    void GetFileName([MarshalAs(UnmanagedType.LPWStr)] out string pszName);

    void SetTitle([MarshalAs(UnmanagedType.LPWStr)] string pszTitle);

    void SetOkButtonLabel([MarshalAs(UnmanagedType.LPWStr)] string pszText);

    void SetFileNameLabel([MarshalAs(UnmanagedType.LPWStr)] string pszLabel);

    /// <summary>
    /// The item is valid only when the returned code is 0, after Show has succeeded.
    /// </summary>
    [PreserveSig]
    int GetResult(out IShellItem ppsi);

    void AddPlace(IShellItem psi, int fdap);

    void SetDefaultExtension([MarshalAs(UnmanagedType.LPWStr)] string pszDefaultExtension);

    void Close(int hr);

    void SetClientGuid(ref Guid guid);

    void ClearClientData();

    void SetFilter(IntPtr pFilter);
  }
}
