using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Accessibility
{
  /// <summary>
  /// Microsoft Active Accessibility object. A varChild of 0 (CHILDID_SELF) addresses the object
  /// itself; other values address simple children.
  /// </summary>
  [ComImport, Guid("618736E0-3C3D-11CF-810C-00AA00389B71"), TypeIdentifier]
  public interface IAccessible
  {
    [DispId(-5000)]
    object accParent { [DispId(-5000), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }

    /// <summary>
    /// Counts simple child ids as well as child objects.
    /// </summary>
    [DispId(-5001)]
    int accChildCount { [DispId(-5001), MethodImpl(MethodImplOptions.InternalCall)] get; }

    /// <summary>
    /// IndexerName exposes this indexer as accName to COM.
    /// </summary>
    [IndexerName("accName")]
    [DispId(-5003)]
    string this[[In, MarshalAs(UnmanagedType.Struct), Optional] object varChild] { [DispId(-5003), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(-5003), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

    /// <summary>
    /// Usually an int ROLE_SYSTEM constant, but custom roles can come back as a string.
    /// </summary>
    [DispId(-5006), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
    [return: MarshalAs(UnmanagedType.Struct)]
    object get_accRole([In, MarshalAs(UnmanagedType.Struct), Optional] object varChild);

    /// <summary>
    /// A bit-flag int; test individual bits rather than comparing the whole value.
    /// </summary>
    [DispId(-5007)]
    [MethodImpl(MethodImplOptions.InternalCall), SpecialName]
    [return: MarshalAs(UnmanagedType.Struct)]
    object get_accState([Optional, In, MarshalAs(UnmanagedType.Struct)] object varChild);

    /// <summary>
    /// flagsSelect combines SELFLAG values, such as taking focus and selection together.
    /// </summary>
    [DispId(-5014), MethodImpl(MethodImplOptions.InternalCall)]
    void accSelect([In] int flagsSelect, [In, Optional, MarshalAs(UnmanagedType.Struct)] object varChild);
  }
}
