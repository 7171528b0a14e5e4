/*
 * Owns one unmanaged pointer and frees it once, either on Dispose or in the finalizer. The
 * CipherMode value given at construction selects the release call. An implicit IntPtr conversion
 * lets it be passed directly to marshaling calls.
 */
using System;
using System.Runtime.InteropServices;

namespace Cyotek.Security
{
  internal sealed class UnmanagedHandle : IDisposable
  {
    #region Fields

    private readonly CipherMode _type;

    private readonly IntPtr _handle;

    /// <summary>
    /// Set before freeing, so repeated Dispose calls never free the pointer twice.
    /// </summary>
    private bool _disposed;

    #endregion

    #region Constructors

    internal UnmanagedHandle(IntPtr handle, CipherMode type)
    {
      _type = type;
      _handle = handle;
    }

    ~UnmanagedHandle()
    {
      this.Dispose(false);
    }

    #endregion

    #region Properties

    public IntPtr Pointer
    {
      get { return _handle; }
    }

    #endregion

    #region Operators

    public static implicit operator IntPtr(UnmanagedHandle ptr)
    {
      return ptr.Pointer;
    }

    #endregion

    #region Methods

    public void Dispose()
    {
      this.Dispose(true);
    }

    private void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        _disposed = true;

        if (_handle != IntPtr.Zero)
        {
          // Only HGlobal and CoTaskMem free anything; any other value leaves the memory untouched.
          switch (_type)
          {
            case CipherMode.HGlobal:
              Marshal.FreeHGlobal(_handle);
              break;

            case CipherMode.CoTaskMem:
              Marshal.FreeCoTaskMem(_handle);
              break;
          }
        }

        if (disposing)
        {
          // After an explicit Dispose the finalizer is skipped, since nothing remains to free.
          GC.SuppressFinalize(this);
        }
      }
    }

    #endregion
  }
}
