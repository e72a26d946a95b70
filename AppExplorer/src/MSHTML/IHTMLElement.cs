/*
 * Declares the MSHTML element interface: tag name, parent, owning document, scrolling, source
 * index, top offset, and inner and outer markup. Members are bound by DispId.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MSHTML
{
  [ComImport, TypeIdentifier, Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B")]
  public interface IHTMLElement
  {
    [DispId(-2147417108)]
    string tagName { [DispId(-2147417108), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    /// <summary>
    /// Repeated reads of this property walk up the element tree toward the root.
    /// </summary>
    [DispId(-2147418104)]
    IHTMLElement parentElement { [DispId(-2147418104), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    /// <summary>
    /// The owning document comes back as a plain IDispatch object. Cast it to IHTMLDocument2 or
    /// IHTMLDocument3 to use it.
    /// </summary>
    [DispId(-2147417094)]
    object document { [DispId(-2147417094), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }

    /// <summary>
    /// The argument is optional; passing true aligns the element with the top of the view.
    /// </summary>
    [DispId(-2147417093), MethodImpl(MethodImplOptions.InternalCall)]
    void scrollIntoView([In, MarshalAs(UnmanagedType.Struct), Optional] object varargStart);

    /// <summary>
    /// This value is the element's position in the document's "all" collection, so it can index
    /// IHTMLDocument2.all.
    /// </summary>
    [DispId(-2147417088)]
    int sourceIndex { [DispId(-2147417088), MethodImpl(MethodImplOptions.InternalCall)] get; }

    /// <summary>
    /// This offset is measured from the element's offset parent, not from the page.
    /// </summary>
    [DispId(-2147417103)]
    int offsetTop { [DispId(-2147417103), MethodImpl(MethodImplOptions.InternalCall)] get; }

    /// <summary>
    /// This property and outerHTML have setters, so assigning either one replaces markup in the
    /// live page.
    /// </summary>
    [DispId(-2147417086)]
    string innerHTML { [DispId(-2147417086), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(-2147417086), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(-2147417084)]
    string outerHTML { [DispId(-2147417084), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(-2147417084), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
  }
}
