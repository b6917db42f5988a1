/*
 * Uninstalls each driver package in the Windows driver store whose full folder path contains
 * "pyrocam" in any letter case. Main picks the store folder from the OS version and lists its
 * subfolders. For each .inf file in a matching subfolder it runs dpinst.exe from the program's own
 * folder. The runs happen one at a time, each finishing before the next starts.
 */
using System;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Diagnostics;

namespace RemovePyrocamDriver
{
    class Program
    {
        static void Main(string[] args)
        {
            // Each version's driver store is below the system folder.
            string repositoryPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
            // Only major version 5 gets DRVSTORE; every other major version, and every minor
            // version under 6, ends in DriverStore\FileRepository.
            int majorVersion = Environment.OSVersion.Version.Major;

            switch (majorVersion)
            {
                // XP
                case 5:
                    {
                        repositoryPath = Path.Combine(repositoryPath, "DRVSTORE");
                        break;
                    }
                // Vista, Seven, 2008 Server
                case 6:
                    {
                        switch(Environment.OSVersion.Version.Minor)
                        {
                            // Vista
                            case 0:
                                {
                                    repositoryPath = Path.Combine(repositoryPath, "DriverStore\\FileRepository");
                                    break;
                                }
                            // Windows 7, 2008 Server
                            case 1:
                            // Windows 8 and later, when reported as 6.2 or 6.3
                            default:
                                {
                                    repositoryPath = Path.Combine(repositoryPath, "DriverStore\\FileRepository");
                                    break;
                                }
                        }
                        break;
                    }
            
                    default :
                    {
                            // Windows 10 and later
                            repositoryPath = Path.Combine(repositoryPath, "DriverStore\\FileRepository");
                            break;
                            }
            }

            // Only direct subfolders are listed. If the chosen folder is absent, the exception is
            // not caught and ends the program before any uninstall runs.
            string[] subDirs = System.IO.Directory.GetDirectories(repositoryPath);

            foreach (string subDir in subDirs)
            {
                // Lowercasing makes the match case-insensitive, and it is made against the whole
                // path rather than just the folder name.
                if (subDir.ToLower().Contains("pyrocam"))
                {
                    string[] infs = System.IO.Directory.GetFiles(subDir, "*.inf");

                    foreach (string inf in infs)
                    {
                        System.Diagnostics.ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo();
                        // dpinst.exe is expected beside this executable, and that folder is also
                        // the child process's working directory.
                        string workingDirectory = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                        processStartInfo.FileName = System.IO.Path.Combine(workingDirectory, "dpinst.exe");
                        processStartInfo.WorkingDirectory = workingDirectory;
                        // The quotes keep an .inf path that contains spaces as a single argument.
                        processStartInfo.Arguments = "/q /u \"" + inf + "\"";
                        processStartInfo.UseShellExecute = false;

                        try
                        {
                            System.Diagnostics.Process process = System.Diagnostics.Process.Start(processStartInfo);
                            // Waiting here keeps only one dpinst process running at a time.
                            process.WaitForExit();
                        }
                        catch (Exception exception)
                        {
                            // A failed start, such as a missing dpinst.exe, is reported and the
                            // loop continues with the next .inf.
                            Console.Error.WriteLine(exception.Message);
                        }
                    }
                }
            }
        }
    }
}
