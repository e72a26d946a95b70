/*
 * Declares the COM element interface that reports an element's class name, tag name, an integer
 * index, and its inner markup, inner text and outer markup. Each property carries a fixed DispId,
 * and strings cross as BSTRs that the marshaler allocates and frees on each get or set.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MSHTML

{
    [TypeIdentifier]
    [Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B")]
    [ComImport]
    public interface IHTMLElement
    {
        /// <summary>
        /// These DispIds must match the COM object's own definition for any call made through
        /// IDispatch.
        /// </summary>
        [DispId(-2147417111)]
        string className { [DispId(-2147417111), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(-2147417111), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Only a getter is declared for tagName and sourceIndex, so assigning either does not
        /// compile.
        /// </summary>
        [DispId(-2147417108)]
        string tagName { [DispId(-2147417108), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(-2147417088)]
        int sourceIndex { [DispId(-2147417088), MethodImpl(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// Setting any of these three properties hands COM a new BSTR built from the managed
        /// string; a null string is marshaled as a null BSTR.
        /// </summary>
        [DispId(-2147417086)]
        string innerHTML { [DispId(-2147417086), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(-2147417086), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(-2147417085)]
        string innerText { [DispId(-2147417085), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(-2147417085), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(-2147417084)]
        string outerHTML { [DispId(-2147417084), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(-2147417084), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }
}
