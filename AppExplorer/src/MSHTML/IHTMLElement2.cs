/*
 * Declares an MSHTML element interface that exposes the computed style and gives keyboard focus.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MSHTML
{
  [ComImport, TypeIdentifier, Guid("3050F434-98B5-11CF-BB82-00AA00BDCE0B")]
  public interface IHTMLElement2
  {
    /// <summary>
    /// The style it returns is used to read display and visibility.
    /// </summary>
    [DispId(-2147417105)]
    IHTMLCurrentStyle currentStyle { [DispId(-2147417105), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    [MethodImpl(MethodImplOptions.InternalCall), DispId(-2147416112)]
    void focus();
  }
}
