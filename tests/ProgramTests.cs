using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace RemovePyrocamDriver.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void EndsWithUnhandledExceptionWhenNoDriverStoreIsFound()
        {
            string exe = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "src", "bin", "Debug", "net48", "RemovePyrocamDriver.exe");
            ProcessStartInfo processStartInfo = new ProcessStartInfo("mono", "\"" + exe + "\"");
            processStartInfo.RedirectStandardError = true;
            processStartInfo.UseShellExecute = false;

            using (Process process = Process.Start(processStartInfo))
            {
                string standardError = process.StandardError.ReadToEnd();
                process.WaitForExit();

                Assert.NotEqual(0, process.ExitCode);
                Assert.Contains("Unhandled Exception", standardError);
            }
        }
    }
}
