/*
 * Declares an MSHTML document interface used for looking up elements by tag.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MSHTML
{
  [ComImport, TypeIdentifier, Guid("3050F485-98B5-11CF-BB82-00AA00BDCE0B")]
  public interface IHTMLDocument3
  {
    /// <summary>
    /// Matches come back as an IHTMLElementCollection that can be counted and enumerated.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1087)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IHTMLElementCollection getElementsByTagName([In, MarshalAs(UnmanagedType.BStr)] string v);
  }
}
