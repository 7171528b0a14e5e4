/*
 * COM interop view of an MSHTML child-node collection: length gives the count, and item, the
 * default member, returns the child at an integer index as IDispatch.
 */
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
  [DefaultMember("item")]
  [Guid("3050F5AB-98B5-11CF-BB82-00AA00BDCE0B")]
  [TypeIdentifier]
  [ComImport]
  public interface IHTMLDOMChildrenCollection : IEnumerable
  {
    [DispId(1500)]
    int length
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1500)]
      get;
    }

    [DispId(0)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.IDispatch)]
    object item([In] int index);
  }
}
