/*
 * COM interop view of an MSHTML DOM attribute that exposes only the read-only specified flag.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
  [ComImport]
  [Guid("3050F4B0-98B5-11CF-BB82-00AA00BDCE0B")]
  [TypeIdentifier]
  public interface IHTMLDOMAttribute
  {
    [DispId(1001)]
    bool specified
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1001)]
      get;
    }
  }
}
