using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Automation;

// The stand-in desktop and TouchElement are static: the tests take them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Desk
{
    public static void Load(string windows) { StandInDesktop.LoadXml("<Desktop>" + windows + "</Desktop>"); }

    [DllImport("libc")] static extern int open(string path, int flags, int mode);
    [DllImport("libc")] static extern int dup(int fd);
    [DllImport("libc")] static extern int dup2(int fd, int fd2);
    [DllImport("libc")] static extern int close(int fd);
    [DllImport("libc")] static extern int fflush(IntPtr stream);

    /// <summary>
    /// What the process writes on its native standard output while Act runs: OutputDebugString
    /// goes there through the dllmap.
    /// </summary>
    public static string Stdout(Action Act)
    {
        string path = Path.GetTempFileName();
        fflush(IntPtr.Zero);
        int saved = dup(1);
        int fd = open(path, 0x1 | 0x200, 0);   // O_WRONLY | O_TRUNC
        dup2(fd, 1);
        close(fd);
        try { Act(); }
        finally
        {
            fflush(IntPtr.Zero);
            dup2(saved, 1);
            close(saved);
        }
        string text = File.ReadAllText(path);
        File.Delete(path);
        return text;
    }
}
