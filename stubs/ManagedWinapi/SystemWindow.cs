// Stand-in for ManagedWinapi's SystemWindow: a window handle, whose class is read from the stand-in desktop.
using System;
using System.Windows.Automation;

namespace ManagedWinapi.Windows
{
    public class SystemWindow
    {
        public SystemWindow(IntPtr HWnd)
        {
            this.HWnd = HWnd;
        }

        public IntPtr HWnd { get; }

        public string ClassName => StandInDesktop.FromHandle((int)HWnd.ToInt64())?.Current.ClassName ?? "";
    }
}
