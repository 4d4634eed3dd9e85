using System.IO;
using System.Threading;
using Xunit;

namespace WWS.Tests.Launcher
{
    public class LauncherTests
    {
        [Fact]
        public void StartsTheHighestVersionAndDeletesTheOlderOnes()
        {
            var install = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            // "1.10" must beat "1.9", so versions compare as numbers, not strings. "beta" is no
            // version and is kept.
            foreach (var version in new[] { "1.9", "1.10", "beta" })
            {
                Directory.CreateDirectory(Path.Combine(install, version));
                File.Copy(ProcessRunner.OutputFile("FakeWWS.exe"), Path.Combine(install, version, "WWS.exe"));
            }
            File.Copy(ProcessRunner.OutputFile("Launcher.exe"), Path.Combine(install, "Launcher.exe"));
            // The Launcher looks for the versions beside its process's executable: the runtime.
            File.Copy(ProcessRunner.Runtime, Path.Combine(install, "mono"));
            // The copied runtime has lost its execute bit.
            ProcessRunner.Run("/bin/chmod", "+x mono", install);

            ProcessRunner.Run(Path.Combine(install, "mono"), "Launcher.exe", install);

            var log = Path.Combine(install, "ran.log");
            // Polls up to 10 seconds for the log the fake program writes.
            for (var i = 0; i < 100 && !File.Exists(log); i++)
            {
                Thread.Sleep(100);
            }
            // A short extra wait, so the log is complete and the older version's removal has
            // happened before the checks.
            Thread.Sleep(200);
            Assert.Equal("1.10", File.ReadAllText(log).Trim());
            Assert.False(Directory.Exists(Path.Combine(install, "1.9")));
            Assert.True(Directory.Exists(Path.Combine(install, "beta")));
            Directory.Delete(install, true);
        }
    }
}
