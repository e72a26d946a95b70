/*
 * Declares a COM interface for an element's computed style, reached through
 * IHTMLElement2.currentStyle. Each property is read-only and is identified by its DispId.
 * TypeIdentifier marks the interface for type equivalence by its GUID.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MSHTML
{
  [ComImport, Guid("3050F3DB-98B5-11CF-BB82-00AA00BDCE0B"), TypeIdentifier]
  public interface IHTMLCurrentStyle
  {
    /// <summary>
    /// The position and size properties come back as a VARIANT boxed into object. Check the boxed
    /// type before converting it.
    /// </summary>
    [DispId(-2147418109)]
    object left { [DispId(-2147418109), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Struct)] get; }

    [DispId(-2147418108)]
    object top { [DispId(-2147418108), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Struct)] get; }

    [DispId(-2147418107)]
    object width { [DispId(-2147418107), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Struct)] get; }

    [DispId(-2147418106)]
    object height { [DispId(-2147418106), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Struct)] get; }

    /// <summary>
    /// The display and visibility properties come back as BSTR strings.
    /// </summary>
    [DispId(-2147413041)]
    string display { [DispId(-2147413041), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    [DispId(-2147413032)]
    string visibility { [DispId(-2147413032), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
  }
}
