/*
 * Declares the COM element collection that callers index with item, size with length, or walk with
 * foreach through its IEnumerable base.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MSHTML
{
    [TypeIdentifier]
    [Guid("3050F21F-98B5-11CF-BB82-00AA00BDCE0B")]
    [DefaultMember("item")]
    [ComImport]
    public interface IHTMLElementCollection : IEnumerable
    {
        /// <summary>
        /// Returns a bare IDispatch object that callers cast to IHTMLElement; either Optional
        /// argument may be omitted by passing Type.Missing.
        /// </summary>
        [DispId(0)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object item([In][Optional][MarshalAs(UnmanagedType.Struct)] object name, [In][Optional][MarshalAs(UnmanagedType.Struct)] object index);
        [DispId(1500)]
        int length { [DispId(1500), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1500), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
    }
}
