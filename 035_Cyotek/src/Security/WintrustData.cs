/*
 * Managed mirror of the Win32 WINTRUST_DATA structure for a single-file check. The constructor
 * copies a WinTrustFileInfo into its own unmanaged block and points File at it, and Dispose
 * releases that block along with the data marshaled into it. Field declaration order sets the
 * marshaled layout.
 */
using System;
using System.Runtime.InteropServices;

namespace Cyotek.Security
{
  internal struct WinTrustData : IDisposable
  {
    #region Public Fields

    public uint Size;

    public IntPtr PolicyCallbackData;

    public IntPtr SipClientData;

    public PaddingKind UiChoice;

    public HashKind RevocationChecks;

    public KeySize UnionChoice;

    public IntPtr File;

    public ChainMode StateAction;

    public IntPtr StateData;

    #endregion

    #region Fields

    /// <summary>
    /// Unused in managed code, but its place in the field order keeps ProvFlags and UiContext at
    /// the offsets that follow it natively.
    /// </summary>
    private readonly IntPtr _urlReference;

    #endregion

    #region Public Fields

    public AccessFlags ProvFlags;

    public SignatureKind UiContext;

    #endregion

    #region Constructors

    public WinTrustData(WinTrustFileInfo fileInfo)
      : this()
    {
      this.Size = (uint)Marshal.SizeOf(typeof(WinTrustData));
      this.File = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WinTrustFileInfo)));
      // false because the block is freshly allocated and holds no earlier structure to free.
      Marshal.StructureToPtr(fileInfo, this.File, false);
      this.UnionChoice = KeySize.File;
      this.PolicyCallbackData = IntPtr.Zero;
      this.SipClientData = IntPtr.Zero;
      this.UiChoice = PaddingKind.None;
      this.RevocationChecks = HashKind.None;
      this.StateAction = ChainMode.Ignore;
      this.StateData = IntPtr.Zero;
      _urlReference = IntPtr.Zero;
      this.ProvFlags = AccessFlags.Safer;
      this.UiContext = SignatureKind.Execute;
    }

    #endregion

    #region Public Methods

    public void Dispose()
    {
      if (this.UnionChoice == KeySize.File)
      {
        WinTrustFileInfo wfi;

        // Reads the copy back so that its KnownSubject GUID block can be freed.
        wfi = Marshal.PtrToStructure<WinTrustFileInfo>(this.File);

        wfi.Dispose();

        // Frees the path string that StructureToPtr marshaled into the block, before the block
        // itself is released.
        Marshal.DestroyStructure(this.File, typeof(WinTrustFileInfo));
      }

      Marshal.FreeHGlobal(this.File);
    }
    #endregion
  }
}
