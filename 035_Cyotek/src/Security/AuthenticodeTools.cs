/*
 * Checks whether a file's Authenticode signature verifies, by calling the Windows WinVerifyTrust
 * API and reducing its status to a boolean. The path is wrapped in a WinTrustFileInfo, which is
 * embedded in a WinTrustData. That structure and the action GUID are copied into unmanaged blocks
 * owned by UnmanagedHandle instances, and the nested using scopes free each block after the call.
 */
using System;
using System.Runtime.InteropServices;
using Cyotek.Win32;

namespace Cyotek.Security
{
  public static class AuthenticodeTools
  {
    #region Methods

    public static bool IsTrusted(string fileName)
    {
      // WinVerifyTrust returns zero only on successful verification, so any other status, such as
      // for an unsigned file, gives false.
      return AuthenticodeTools.WinVerifyTrustByFile(fileName) == 0;
    }

    private static uint WinVerifyTrustByFile(string fileName)
    {
      uint result;

      using (WinTrustFileInfo fileInfo = new WinTrustFileInfo(fileName, Guid.Empty))
      {
        using (UnmanagedHandle guidPtr = new UnmanagedHandle(Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid))), CipherMode.HGlobal))
        {
          using (UnmanagedHandle verifyInfoPtr = new UnmanagedHandle(Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WinTrustData))), CipherMode.HGlobal))
          {
            WinTrustData verifyInfo;
            IntPtr guidAction;
            IntPtr verifyInfoP;

            // Set up the required instances:

            // GUID instance
            // ActionId
            // - HexGuid: 00AAC56B-CD44-11d0-8CC2-00C04FC295EE (AKA: WINTRUST_ACTION_GENERIC_VERIFY_V2)
            guidAction = guidPtr;
            Marshal.StructureToPtr(new Guid(@"00AAC56B-CD44-11d0-8CC2-00C04FC295EE"), guidAction, true);

            // _WINTRUST_DATA and _WINTRUST_FILE_INFO
            verifyInfo = new WinTrustData(fileInfo);
            verifyInfoP = verifyInfoPtr;
            Marshal.StructureToPtr(verifyInfo, verifyInfoP, true);

            // Call WinVerifyTrust
            result = NativeMethods.WinVerifyTrust(IntPtr.Zero, guidAction, verifyInfoP);
          }
        }
      }
      return result;
    }

    #endregion
  }
}
