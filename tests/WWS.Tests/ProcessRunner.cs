using System.Diagnostics;
using System.IO;

namespace WWS.Tests
{
    /// <summary>
    /// Runs a program of the test output under the runtime that runs the tests (Mono here).
    /// </summary>
    internal static class ProcessRunner
    {
        public static string Runtime => Process.GetCurrentProcess().MainModule.FileName;

        public static string OutputFile(string name) => Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, name);

        public static string Run(string fileName, string arguments, string workingDirectory)
        {
            var info = new ProcessStartInfo(fileName, arguments) { WorkingDirectory = workingDirectory, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true };
            using (var process = Process.Start(info))
            {
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
