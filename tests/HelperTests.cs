/*
 * Tests for Helper, each run in a fresh random temp directory that the constructor creates and
 * Dispose removes. One test checks the path GetGccPath returns before and after an executable is
 * written; the other runs two scripts through Execute, then calls it on an absent folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace UnzipStarter.Tests
{
    public class HelperTests : IDisposable
    {
        private readonly string oldDir = Environment.CurrentDirectory;
        private readonly string tempDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public HelperTests()
        {
            Directory.CreateDirectory(tempDir);
        }

        public void Dispose()
        {
            // Restoring the working directory first keeps later tests from running inside the
            // deleted folder.
            Environment.CurrentDirectory = oldDir;
            Directory.Delete(tempDir, true);
        }

        [Fact]
        public void GetGccPathPicksV2OnlyWhenItsExeExists()
        {
            Environment.CurrentDirectory = tempDir;
            Assert.Equal(@"C:\Program Files\ControlCenter\", Helper.GetGccPath());

            File.WriteAllText(@"C:\Program Files\NORRANO\Control Center\GCC.exe", "");
            Assert.Equal(@"C:\Program Files\NORRANO\Control Center\Lib\IXTELIO_Notebook\", Helper.GetGccPath());
        }

        [Fact]
        public void ExecuteRunsEveryFileToItsEndAndSkipsAMissingFolder()
        {
            var log = Path.Combine(tempDir, "log");
            var dir = Directory.CreateDirectory(Path.Combine(tempDir, "run")).FullName;
            foreach (var name in new[] { "a.sh", "b.sh" })
            {
                var script = Path.Combine(dir, name);
                // Each script sleeps a second before appending its name, so both lines appear only
                // if Execute waits for the scripts to finish.
                File.WriteAllText(script, "#!/bin/sh\nsleep 1\necho " + name + " >> " + log + "\n");
                Process.Start("chmod", "+x " + script).WaitForExit();
            }

            Helper.Execute(dir);

            var lines = File.ReadAllLines(log);
            // Sorting makes the check independent of finishing order.
            Array.Sort(lines);
            Assert.Equal(new[] { "a.sh", "b.sh" }, lines);

            // Passes as long as no exception escapes.
            Helper.Execute(Path.Combine(tempDir, "missing"));
        }
    }
}
