/*
 * COM interop declaration of MSHTML's attribute collection, matched by its GUID; length and item
 * are reached by DispId, and item is the default member.
 */
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
  [DefaultMember("item")]
  [ComImport]
  [TypeIdentifier]
  [Guid("3050F4C3-98B5-11CF-BB82-00AA00BDCE0B")]
  public interface IHTMLAttributeCollection : IEnumerable
  {
    [DispId(1500)]
    int length
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1500)]
      get;
    }

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.IDispatch)]
    [DispId(0)]
    object item(
      [MarshalAs(UnmanagedType.Struct), In, Optional] ref object name);
  }
}
