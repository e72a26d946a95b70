/*
 * Speaks text and plays sound files. Init creates a late-bound COM object from the "pread.app"
 * ProgID, and SayIt calls its SayIt method by name. Call Init first, or SayIt has no object or
 * type to call.
 */
using System;

namespace AppExplorer
{
    internal class ClsPread
    {
        static object pread;
        static Type type;

        /// <summary>
        /// If the ProgID is not registered, GetTypeFromProgID returns null and CreateInstance
        /// throws.
        /// </summary>
        public static void Init()
        {
            type = Type.GetTypeFromProgID("pread.app");
            pread = Activator.CreateInstance(type);
        }

        public static void SayIt(string Mess)
        {
            type.InvokeMember("SayIt", System.Reflection.BindingFlags.InvokeMethod, null, pread, new object[] { Mess });
        }

        /// <summary>
        /// Builds the path from ClsSharedEvents.AppPath plus "/sound/" plus the name, and skips
        /// files that don't exist. PlaySync blocks until playback ends.
        /// </summary>
        public static void Play(string SoundName)
        {
            string path = ClsSharedEvents.AppPath + "/sound/" + SoundName;
            if (System.IO.File.Exists(path))
            {
                System.Media.SoundPlayer Snd = new System.Media.SoundPlayer(path);
                Snd.PlaySync();
            }
        }
    }
}
