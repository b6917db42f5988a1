/*
 * Runs the built RemovePyrocamDriver.exe under Mono as a separate process and checks its exit
 * code, its standard error and what it leaves on disk. Each test starts the program through Run,
 * reads standard error to the end, waits, then asserts. The second test first builds a throwaway
 * folder holding a driver store, the program and the dpinst stub side by side.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace RemovePyrocamDriver.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Four levels up from the test output folder is the folder that holds both src and stubs.
        /// </summary>
        static readonly string Root = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..");
        static readonly string Exe = Path.Combine(Root, "src", "bin", "Debug", "net48", "RemovePyrocamDriver.exe");

        static Process Run(string exe, string workingDirectory)
        {
            // The path is quoted so that a folder with spaces in it still reaches mono as one
            // argument.
            ProcessStartInfo processStartInfo = new ProcessStartInfo("mono", "\"" + exe + "\"");
            processStartInfo.WorkingDirectory = workingDirectory;
            processStartInfo.RedirectStandardError = true;
            processStartInfo.UseShellExecute = false;
            return Process.Start(processStartInfo);
        }

        [Fact]
        public void EndsWithUnhandledExceptionWhenNoDriverStoreIsFound()
        {
            // The test output folder has no DriverStore, so the program's lookup of the store
            // fails.
            using (Process process = Run(Exe, AppContext.BaseDirectory))
            {
                // Standard error is read to its end before WaitForExit so a full pipe cannot block
                // the child.
                string standardError = process.StandardError.ReadToEnd();
                process.WaitForExit();

                Assert.NotEqual(0, process.ExitCode);
                Assert.Contains("Unhandled Exception", standardError);
            }
        }

        [Fact]
        public void UninstallsEachPyrocamPackageFromTheDriverStore()
        {
            // Under Mono the system folder is empty and the version is the kernel's (6.2 or later
            // here, as on Windows 8 and later), so the store is looked up in the current directory,
            // here the program's own, where dpinst runs too.
            string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string repositoryPath = Path.Combine(directory, "DriverStore\\FileRepository");
            Directory.CreateDirectory(Path.Combine(repositoryPath, "PyroCam 1"));
            Directory.CreateDirectory(Path.Combine(repositoryPath, "other"));
            File.WriteAllText(Path.Combine(repositoryPath, "PyroCam 1", "pyrocam.inf"), "");
            // The second package, not named PyroCam, must survive, which shows that only matching
            // packages are removed.
            File.WriteAllText(Path.Combine(repositoryPath, "other", "other.inf"), "");
            File.Copy(Exe, Path.Combine(directory, "RemovePyrocamDriver.exe"));
            // The stub dpinst is placed beside the program in the working directory.
            File.Copy(Path.Combine(Root, "stubs", "bin", "Debug", "net48", "dpinst.exe"), Path.Combine(directory, "dpinst.exe"));

            using (Process process = Run(Path.Combine(directory, "RemovePyrocamDriver.exe"), directory))
            {
                string standardError = process.StandardError.ReadToEnd();
                process.WaitForExit();

                Assert.Equal(0, process.ExitCode);
                Assert.Equal("", standardError);
                Assert.False(Directory.Exists(Path.Combine(repositoryPath, "PyroCam 1")));
                Assert.True(File.Exists(Path.Combine(repositoryPath, "other", "other.inf")));
            }
            Directory.Delete(directory, true);
        }
    }
}
