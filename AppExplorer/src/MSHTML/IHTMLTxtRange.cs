/*
 * Declares the MSHTML text range: its text, and moving its start and end.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MSHTML
{
  [ComImport, TypeIdentifier, Guid("3050F220-98B5-11CF-BB82-00AA00BDCE0B")]
  public interface IHTMLTxtRange
  {
    [DispId(1004)]
    string text { [DispId(1004), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1004), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

    /// <summary>
    /// This method moves the start by Count units, such as "character" or "word", and returns how
    /// many units it moved. A negative Count moves backward; for example, moveStart("character",
    /// -3) moves back three characters.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1016)]
    int moveStart([In, MarshalAs(UnmanagedType.BStr)] string Unit, [In] int Count = 1);

    [MethodImpl(MethodImplOptions.InternalCall), DispId(1017)]
    int moveEnd([In, MarshalAs(UnmanagedType.BStr)] string Unit, [In] int Count = 1);
  }
}
