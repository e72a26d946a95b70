namespace AppExplorer
{
    /// <summary>
    /// The debug log of AppExplorer: each line goes to the debugger through OutputDebugString.
    /// </summary>
    public static class ClsDebug
    {
        public static void Print(string Mess)
        {
            ClsHTML.OutputDebugString(Mess);
        }
    }
}
