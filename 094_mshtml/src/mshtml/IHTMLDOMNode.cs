using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
  /// <summary>
  /// Embedded interop type for the MSHTML DOM node, holding only the members the converter reads.
  /// The _VtblGap methods keep the skipped slots so the members keep their vtable positions.
  /// </summary>
  [ComImport]
  [TypeIdentifier]
  [Guid("3050F5DA-98B5-11CF-BB82-00AA00BDCE0B")]
  public interface IHTMLDOMNode
  {
    [DispId(-2147417066)]
    int nodeType
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(-2147417066)]
      get;
    }

    void _VtblGap1_1();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(-2147417064)]
    bool hasChildNodes();

    [DispId(-2147417063)]
    object childNodes
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(-2147417063)]
      [return: MarshalAs(UnmanagedType.IDispatch)]
      get;
    }

    [DispId(-2147417062)]
    object attributes
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(-2147417062)]
      [return: MarshalAs(UnmanagedType.IDispatch)]
      get;
    }

    void _VtblGap2_8();

    [DispId(-2147417055)]
    string nodeName
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(-2147417055)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
    }

    void _VtblGap3_1();

    /// <summary>
    /// A VARIANT, seen as dynamic as the compiler does for embedded interop types, so callers assign it to text.
    /// </summary>
    [DispId(-2147417054)]
    dynamic nodeValue
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(-2147417054)]
      [return: MarshalAs(UnmanagedType.Struct)]
      get;
    }
  }
}
