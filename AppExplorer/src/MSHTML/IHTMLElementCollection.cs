/*
 * Declares the MSHTML element collection: its length, enumeration, and lookup by name or index.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MSHTML
{
  [ComImport, TypeIdentifier, Guid("3050F21F-98B5-11CF-BB82-00AA00BDCE0B"), DefaultMember("item")]
  public interface IHTMLElementCollection : IEnumerable
  {
    [DispId(1500)]
    int length { [DispId(1500), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1500), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

    /// <summary>
    /// The custom marshaler wraps the COM enumerator as an IEnumerator, so foreach works on the
    /// collection.
    /// </summary>
    [DispId(-4)]
    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [MethodImpl(MethodImplOptions.InternalCall)]
    new IEnumerator GetEnumerator();

    /// <summary>
    /// Item is the default member. The name argument may be an id string or a number; index picks
    /// among several elements that share a name.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.IDispatch)]
    [DispId(0)]
    object item([Optional, In, MarshalAs(UnmanagedType.Struct)] object name, [Optional, MarshalAs(UnmanagedType.Struct), In] object index);
  }
}
