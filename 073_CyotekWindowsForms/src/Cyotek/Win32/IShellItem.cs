/*
 * Declares a shell item as a COM interface, with its methods in vtable order. GetDisplayName keeps
 * its HRESULT, and the caller frees the returned string with Marshal.FreeCoTaskMem.
 */
using System;
using System.Runtime.InteropServices;

namespace Cyotek.Win32
{
  /// <summary>
  /// A shell namespace item (COM).
  /// </summary>
  [ComImport]
  [Guid("43826d1e-e718-42ee-bc55-a1e261c37bfe")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IShellItem
  {
    void BindToHandler(IntPtr pbc, ref Guid bhid, ref Guid riid, out IntPtr ppv);

    void GetParent(out IShellItem ppsi);

    [PreserveSig]
    int GetDisplayName(NativeConstants.SIGDN sigdnName, out IntPtr ppszName);

    void GetAttributes(uint sfgaoMask, out uint psfgaoAttribs);

    void Compare(IShellItem psi, uint hint, out int piOrder);
  }
}
