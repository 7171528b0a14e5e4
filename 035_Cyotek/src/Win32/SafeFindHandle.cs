using Microsoft.Win32.SafeHandles;

namespace Cyotek.Win32
{
  /// <summary>
  /// Search handle from FindFirstFile(Ex), closed with FindClose.
  /// </summary>
  internal sealed class SafeFindHandle : SafeHandleZeroOrMinusOneIsInvalid
  {
    #region Constructors

    private SafeFindHandle()
      : base(true)
    {
    }

    #endregion

    #region Methods

    protected override bool ReleaseHandle()
    {
      return NativeMethods.FindClose(this.handle);
    }

    #endregion
  }
}
