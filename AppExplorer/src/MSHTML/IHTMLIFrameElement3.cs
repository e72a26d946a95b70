/*
 * Declares the MSHTML iframe interface, giving access to the frame's inner document and its source
 * URL.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MSHTML
{
  [ComImport, Guid("30510433-98B5-11CF-BB82-00AA00BDCE0B"), TypeIdentifier]
  public interface IHTMLIFrameElement3
  {
    /// <summary>
    /// The inner document comes back as IDispatch. Cast it to IHTMLDocument2 to walk the frame's
    /// content.
    /// </summary>
    [DispId(-2147413992)]
    object contentDocument { [DispId(-2147413992), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }

    [DispId(-2147413991)]
    string src { [DispId(-2147413991), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(-2147413991)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
  }
}
