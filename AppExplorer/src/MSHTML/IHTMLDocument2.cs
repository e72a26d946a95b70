/*
 * Declares the MSHTML document interface returned by ImyExplorer.GetHTMLDoc. It gives access to
 * the all-elements collection, body, focused element, title, selection, frames, URL, and the
 * element at a point. Members are bound by DispId, and TypeIdentifier matches the interface by its
 * GUID.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MSHTML
{
  [ComImport, Guid("332C4425-26CB-11D0-B483-00C04FD90119"), TypeIdentifier]
  public interface IHTMLDocument2 : IHTMLDocument
  {
    [DispId(1003)]
    IHTMLElementCollection all { [DispId(1003), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    [DispId(1004)]
    IHTMLElement body { [DispId(1004), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    [DispId(1005)]
    IHTMLElement activeElement { [DispId(1005), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    /// <summary>
    /// This property has a setter, so assigning it changes the live document's title.
    /// </summary>
    [DispId(1012)]
    string title { [DispId(1012), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1012), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

    /// <summary>
    /// Call createRange on this object to get a range over the current selection.
    /// </summary>
    [DispId(1017)]
    IHTMLSelectionObject selection { [DispId(1017), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    [DispId(1019)]
    FramesCollection frames { [DispId(1019), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    /// <summary>
    /// The URL property is writable too, so assigning it changes the loaded document.
    /// </summary>
    [DispId(1025)]
    string url { [DispId(1025), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1025)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

    /// <summary>
    /// Hit-tests the x and y coordinates and returns the element found there as an IHTMLElement.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1068)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IHTMLElement elementFromPoint([In] int x, [In] int y);
  }
}
