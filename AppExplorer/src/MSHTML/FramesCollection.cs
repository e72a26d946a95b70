using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MSHTML
{
  /// <summary>
  /// The frames of a document (IHTMLFramesCollection2); only its length is read.
  /// </summary>
  [ComImport, Guid("332C4426-26CB-11D0-B483-00C04FD90119"), TypeIdentifier]
  public interface FramesCollection
  {
    [DispId(1001)]
    int length { [DispId(1001), MethodImpl(MethodImplOptions.InternalCall)] get; }
  }
}
