/*
 * Declares the COM service lookup interface, reachable only through its vtable because it derives
 * from IUnknown; inside UITools this name hides System.IServiceProvider.
 */
using System;
using System.Runtime.InteropServices;

namespace UITools
{
    [
        ComImport,
        ComVisible(true),
        Guid("6d5140c1-7436-11ce-8034-00aa006009fa"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
    ]
    public interface IServiceProvider
    {
        /// <summary>
        /// PreserveSig returns the HRESULT instead of throwing; on success ppvObject holds an
        /// interface reference that the caller must release.
        /// </summary>
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.I4)]
        int QueryService(
            [In]
            ref Guid guidService,
            [In]
            ref Guid riid,
            out IntPtr ppvObject);
    }

}
