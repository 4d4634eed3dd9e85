using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Launcher
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            var runningDirectory = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);

            Version highestVersion = null;
            string highestVersionApplication = null;

            var applicationRootDirectories = new List<string>();

            foreach (var directory in Directory.EnumerateDirectories(runningDirectory))
            {
                var executablePath = Path.Combine(directory, "WWS.exe");
                if (File.Exists(executablePath))
                {
                    var directoryElements = directory.Split(new[] { Path.DirectorySeparatorChar.ToString() }, StringSplitOptions.RemoveEmptyEntries);

                    // Only the folder name is parsed, and it needs at least major.minor, so "3" or
                    // "beta" folders are never launched or deleted. Comparison is numeric: "1.10"
                    // beats "1.9".
                    if (Version.TryParse(directoryElements[directoryElements.Length - 1], out var directoryVersion))
                    {
                        if (highestVersion == null || directoryVersion > highestVersion)
                        {
                            highestVersion = directoryVersion;
                            highestVersionApplication = executablePath;
                        }

                        applicationRootDirectories.Add(directory);
                    }              
                }
            }

            if (highestVersion != null && highestVersionApplication != null && File.Exists(highestVersionApplication))
            {
                // Runs in the launcher's current directory, not the version folder.
                var launchProcess = new Process { StartInfo = { FileName = highestVersionApplication, WorkingDirectory = Environment.CurrentDirectory } };
                launchProcess.Start();
            }

            foreach (var applicationRootDirectory in applicationRootDirectories)
            {
                // The trailing separator stops "1.2" from matching a path under "1.2.1". A
                // non-empty list implies highestVersionApplication is set.
                if (!highestVersionApplication.StartsWith(applicationRootDirectory + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        // Failures such as locked files are ignored; the folder is retried on the
                        // next start.
                        Directory.Delete(applicationRootDirectory, true);
                    }
                    catch (Exception)
                    {
                        // ignore
                    }
                }
            }
        }
    }
}
