/*
 * Static state shared across classes: key codes, focus and state-change flags, pending command,
 * hook flags, window handle and process IDs. ClsPread.Play reads AppPath to find its sound files.
 */
namespace AppExplorer
{
    public static class ClsSharedEvents
    {
        public static int KeyCode;
        public static int ShiftCode;
        public static bool bFocus;
        public static bool bStateChange;
        public static string PropName;
        public static string FocName;
        public static string PendingCommand;
        public static string AppPath;
        public static bool EventOnKey;
        public static bool WM_Server;
        public static bool App_Hook;
        public static int hwndApp;
        public static uint AppID;
        public static uint ThisID;
    }
}
