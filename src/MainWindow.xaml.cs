/*
 * Unpacks zip files once at startup and then exits. It first deletes leftover update subfolders,
 * then scans its own folder for zip files and routes each zip to a handler by the first
 * underscore-separated part of its name. The wim handler empties a Recovery folder and extracts
 * there. The bios, kbfw/lbfw and pdfw handlers extract into an Update folder, then run every file
 * in the subfolder named after the zip. The constructor ends the process, so the window is never
 * shown.
 */
using System;
using System.IO;
using Ionic.Zip;
using System.Windows;

namespace UnzipStarter
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Set for each zip before its handler is called; the handlers read these fields instead of
        /// taking parameters.
        /// </summary>
        private string ZipPath;
        private string ZipName;
        public MainWindow()
        {
            // Runs before any zip is scanned, so extraction starts without stale update folders.
            FileCleanFirst();
            InitializeComponent();
            // An exception from any handler stops the remaining zips and sets exit code 1;
            // otherwise the exit code keeps its default of 0.
            try
            {
                ZipFunctionChoose();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                Environment.ExitCode = 1;
            }
            GC.Collect();
            Environment.Exit(Environment.ExitCode);
        }
        private void ZipFunctionChoose()
        {
            //找出洽巴路徑下所有zip檔名
            if (Directory.Exists(Helper.OwnPath))
            {
                DirectoryInfo folder = new DirectoryInfo(Helper.OwnPath);
                FileInfo[] files = folder.GetFiles("*.zip");
                if (files.Length > 0)
                {
                    foreach (FileInfo goal in files)
                    {
                        // Only the part before the first underscore is tested, by a case-sensitive
                        // substring match; for example "bios_v2.zip" gives "bios" and goes to
                        // BiosProcess. A name without an underscore is tested whole, extension
                        // included. A name matching none of the branches is skipped, and a name
                        // containing both wim and bios goes to WimProcess, because that branch is
                        // tested first.
                        string[] ary = goal.Name.Split('_');
                        ZipPath = goal.FullName;
                        ZipName = Path.GetFileNameWithoutExtension(goal.FullName);

                        if (ary[0].Contains("wim"))
                        {
                            WimProcess();
                        }
                        else if (ary[0].Contains("bios"))
                        {
                            BiosProcess();
                        }
                        else if (ary[0].Contains("kbfw") || ary[0].Contains("lbfw"))
                        {
                            Kb_Lb_fwProcess();
                        }
                        else if (ary[0].Contains("pdfw"))
                        {
                            PdProcess();
                        }

                    }
                }
            }
        }
        private void FileCleanFirst()
        {
            try
            {
                // This path is fixed and does not follow GetGccPath; any failure while deleting is
                // swallowed.
                string basePath = @"C:\Program Files\NORRANO\Control Center\Lib\IXTELIO_Notebook\update";
                DirectoryInfo di = new DirectoryInfo(basePath + @"\fw");
                if (di.Exists)
                    di.Delete(true);
                DirectoryInfo di2 = new DirectoryInfo(basePath + @"\bios");
                if (di2.Exists)
                    di2.Delete(true);
                DirectoryInfo di3 = new DirectoryInfo(basePath + @"\kbfw");
                if (di3.Exists)
                    di3.Delete(true);
                DirectoryInfo di4 = new DirectoryInfo(basePath + @"\lbfw");
                if (di4.Exists)
                    di4.Delete(true);
                DirectoryInfo di5 = new DirectoryInfo(basePath + @"\pdfw");
                if (di5.Exists)
                    di5.Delete(true);
            }
            catch { }
        }
        private void WimProcess()
        {
            var path = Helper.GetGccPath() + @"Recovery";
            //確認路徑是否已存在，存在則刪除底下檔案，不存在則新增資料夾
            if (Directory.Exists(path))
            {
                string[] files = Directory.GetFiles(path);
                if (files.Length > 0)
                {
                    foreach (var item in files)
                    {
                        File.Delete(item);
                    }
                }
            }
            else
            {
                Directory.CreateDirectory(path);
            }

            //解壓縮
            ZipFile z = ZipFile.Read(ZipPath);
            z.Password = "<zip-password>";
            z.ExtractAll(path, ExtractExistingFileAction.OverwriteSilently);
            z.Dispose();
        }
        private void BiosProcess()
        {
            // Unlike WimProcess, existing files in Update are kept, and clashing entries are
            // overwritten silently.
            var path = Helper.GetGccPath() + @"Update";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            //解壓縮
            ZipFile z = ZipFile.Read(ZipPath);
            z.Password = @"<zip-password>";
            z.ExtractAll(path, ExtractExistingFileAction.OverwriteSilently);
            z.Dispose();

            // Expects the archive to contain a folder named after the zip, for example "bios_v2"
            // inside "bios_v2.zip"; if that folder doesn't exist, nothing is run.
            Helper.Execute(path + @"\" + ZipName);
        }

        private void Kb_Lb_fwProcess()
        {
            var path = Helper.GetGccPath() + @"Update";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            //解壓縮
            ZipFile z = ZipFile.Read(ZipPath);
            z.Password = @"<zip-password>";
            z.ExtractAll(path, ExtractExistingFileAction.OverwriteSilently);
            z.Dispose();
            // Same flow as BiosProcess: extract into Update, then run each file in the folder
            // named after the zip.
            Helper.Execute(path + @"\" + ZipName);
        }

        private void PdProcess()
        {
            var path = Helper.GetGccPath() + @"Update";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            //解壓縮
            ZipFile z = ZipFile.Read(ZipPath);
            z.Password = @"<zip-password>";
            z.ExtractAll(path, ExtractExistingFileAction.OverwriteSilently);
            z.Dispose();
            // Runs files from the zip-named subfolder; if the archive lacks it, extraction happens
            // but nothing runs.
            Helper.Execute(path + @"\" + ZipName);
        }
    }
}
