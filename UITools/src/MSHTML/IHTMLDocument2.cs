/*
 * Declares the COM document interface used to find the element at a given point and to reach the
 * collection of all elements; casting a runtime-wrapped COM object to it queries the object for
 * the Guid below.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MSHTML
{
    [TypeIdentifier]
    [Guid("332C4425-26CB-11D0-B483-00C04FD90119")]
    [ComImport]
    public interface IHTMLDocument2 : IHTMLDocument
    {
        [DispId(1068)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IHTMLElement elementFromPoint([In] int x, [In] int y);
        [DispId(1003)]
        IHTMLElementCollection all { [DispId(1003), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
