using System;
using System.Runtime.InteropServices;

namespace AppExplorer
{
    /// <summary>
    /// How AppExplorer reaches the screen reader: speech through the pread.app server (ClsPread.Init
    /// must have run), sounds through a message to its window ClsSharedEvents.hwndApp while the hook
    /// is on (ClsSharedEvents.App_Hook). Where either is missing, the call does nothing more.
    /// </summary>
    public static class ClsWM
    {
        const int WM_USER = 0x400;

        [DllImport("user32.dll")]
        static extern bool PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        public static void Voice(string Mess)
        {
            try
            {
                ClsPread.SayIt(Mess);
            }
            catch (Exception X)
            {
                ClsDebug.Print("ClsWM.Voice.err " + X.Message);
            }
        }

        /// <summary>
        /// a and b travel as wParam and lParam of WM_USER.
        /// </summary>
        public static void PlaySound(int a, int b)
        {
            if (ClsSharedEvents.hwndApp == 0 || !ClsSharedEvents.App_Hook) return;

            try
            {
                PostMessage(new IntPtr(ClsSharedEvents.hwndApp), WM_USER, a, b);
            }
            catch (SystemException X)
            {
                ClsDebug.Print("ClsWM.PlaySound.err " + X.Message);
            }
        }
    }
}
