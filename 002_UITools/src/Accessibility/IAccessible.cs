using Microsoft.Win32;
using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;


namespace Accessibility
{
    /// <summary>
    /// Declared as a dispatch interface, so members are called by DispId through IDispatch. Only
    /// the members used here are declared, and their order need not follow the COM vtable.
    /// </summary>
    [
        ComImport, 
        Guid("618736E0-3C3D-11CF-810C-00AA00389B71"), 
        InterfaceType(ComInterfaceType.InterfaceIsIDispatch), 
        TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)
    ]
    public interface IAccessible
    {
        [DispId(-5001)]
        int accChildCount { [DispId(-5001), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        /// <summary>
        /// The indexer is named accName, so obj[child] reads that child's name, as AccTreeFromPoint
        /// does.
        /// </summary>
        [DispId(-5003), IndexerName("accName")]
        string this[[Optional, DefaultParameterValue(null), MarshalAs(UnmanagedType.Struct), In] object varChild] { [return: MarshalAs(UnmanagedType.BStr)] [DispId(-5003), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [DispId(-5003), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        [DispId(-5014), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void accSelect([In, MarshalAs(UnmanagedType.I4)] int flagsSelect, [In, Optional, DefaultParameterValue(null), MarshalAs(UnmanagedType.Struct)] object varChild);
        /// <summary>
        /// Outputs left, top, width and height, not right and bottom.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-5015)]
        void accLocation(out int pxLeft, out int pyTop, out int pcxWidth, out int pcyHeight, [Optional, DefaultParameterValue(null), MarshalAs(UnmanagedType.Struct), In] object varChild);
        /// <summary>
        /// get_accValue and set_accValue share DispId -5004 as the two halves of one property.
        /// </summary>
        [DispId(-5004), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_accValue([Optional, DefaultParameterValue(null), MarshalAs(UnmanagedType.Struct), In] object varChild);
        [DispId(-5004), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName]
        void set_accValue([Optional, DefaultParameterValue(null), MarshalAs(UnmanagedType.Struct), In] object varChild, [MarshalAs(UnmanagedType.BStr), In] string pszValue);
    }
}
