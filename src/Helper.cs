/*
 * Finds the target application's library folder and runs the files of a folder one after another.
 * GetGccPath picks the newer library folder when the newer executable exists, and the older
 * install folder otherwise. Execute starts each file directly inside the given folder and waits
 * for it to exit before starting the next.
 */
using System.Diagnostics;
using System.IO;

namespace UnzipStarter
{
    public class Helper
    {
        /// <summary>
        /// Folder of the running executable, which is where the zip files to process are looked
        /// for.
        /// </summary>
        public static string OwnPath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
        static string V2Exe = @"C:\Program Files\NORRANO\Control Center\GCC.exe";
        static string V2Path = @"C:\Program Files\NORRANO\Control Center\Lib\IXTELIO_Notebook\";
        static string V1Path = @"C:\Program Files\ControlCenter\";

        public static string GetGccPath()
        {
            string path = null;
            // Both returned paths end with a backslash, so callers can append a folder name
            // directly.
            if (File.Exists(V2Exe))
            {
                path = V2Path;
            }
            else
            {
                path = V1Path;
            }
            return path;
        }
        public static void Execute(string path)
        {
            if(Directory.Exists(path))
            {
                //找出底下所有檔案絕對路徑
                string[] files = Directory.GetFiles(path);
                if (files.Length>0)
                {
                    // Subfolders are not searched, and a missing or empty folder runs nothing.
                    foreach (var item in files)
                    {
                        using (var proc = Process.Start(item))
                        {
                            // Process.Start can return null when no new process is started, hence
                            // the null-conditional; the wait keeps launches strictly sequential.
                            proc?.WaitForExit();
                        }
                    }
                }
            }
        }
    }
}
