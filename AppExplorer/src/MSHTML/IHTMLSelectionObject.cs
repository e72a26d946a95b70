/*
 * Declares the MSHTML selection object, whose createRange gives a range over the selected content.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MSHTML
{
  [ComImport, TypeIdentifier, Guid("3050F25A-98B5-11CF-BB82-00AA00BDCE0B")]
  public interface IHTMLSelectionObject
  {
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1001)]
    [return: MarshalAs(UnmanagedType.IDispatch)]
    object createRange();
  }
}
