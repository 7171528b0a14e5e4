/*
 * Managed mirror of the Win32 WINTRUST_FILE_INFO structure for marshaling. It carries the file
 * path and, when a non-empty GUID is given, an unmanaged copy of that GUID, which Dispose frees.
 */
using System;
using System.Runtime.InteropServices;

namespace Cyotek.Security
{
  internal struct WinTrustFileInfo : IDisposable
  {
    #region Public Fields

    public uint Size;

    [MarshalAs(UnmanagedType.LPTStr)]
    public string FilePath;

    public IntPtr FileHandle;

    public IntPtr KnownSubject;

    #endregion

    #region Constructors

    public WinTrustFileInfo(string filePath, Guid knownSubject)
    {
      // WinVerifyTrust reads this size field to learn the structure's extent.
      this.Size = (uint)Marshal.SizeOf(typeof(WinTrustFileInfo));
      this.FilePath = filePath;

      // Guid.Empty leaves KnownSubject zero, so Dispose then frees nothing.
      if (knownSubject != Guid.Empty)
      {
        this.KnownSubject = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid)));
        Marshal.StructureToPtr(knownSubject, this.KnownSubject, true);
      }
      else
      {
        this.KnownSubject = IntPtr.Zero;
      }

      this.FileHandle = IntPtr.Zero;
    }

    #endregion

    #region Public Methods

    public void Dispose()
    {
      if (this.KnownSubject != IntPtr.Zero)
      {
        Marshal.DestroyStructure(this.KnownSubject, typeof(Guid));
        Marshal.FreeHGlobal(this.KnownSubject);
      }
    }

    #endregion
  }
}
