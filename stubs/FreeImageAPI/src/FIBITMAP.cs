// Stand-in for the FreeImage.NET wrapper, written from its callers: a handle to a native FreeImage bitmap.
namespace FreeImageAPI
{
  #region using

  using System;

  #endregion

  public struct FIBITMAP
  {
    #region Constructors

    internal FIBITMAP(IntPtr handle)
    {
      this.Handle = handle;
    }

    #endregion

    #region Properties

    public bool IsNull
    {
      get { return this.Handle == IntPtr.Zero; }
    }

    internal IntPtr Handle { get; }

    #endregion
  }
}
