/*
 * COM interop view of an MSHTML attribute with a read-only name and a read-write value, both
 * marshaled as BSTR strings.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
  [ComImport]
  [TypeIdentifier]
  [Guid("3050F810-98B5-11CF-BB82-00AA00BDCE0B")]
  public interface IHTMLDOMAttribute2
  {
    [DispId(1003)]
    string name
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1003)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
    }

    [DispId(1004)]
    string value
    {
      // In a ComImport interface, declaration order sets the vtable slots, so this
      // setter-before-getter order must be kept.
      [MethodImpl(MethodImplOptions.InternalCall)]
      [param: In]
      [param: MarshalAs(UnmanagedType.BStr)]
      [DispId(1004)]
      set;
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.BStr)]
      [DispId(1004)]
      get;
    }
  }
}
