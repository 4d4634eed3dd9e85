using System;
using System.IO;
using de.BrileTia.WELDELIO.WWS.Objects;
using Xunit;

namespace WWS.Tests.Objects
{
    public class SettingsTests
    {
        [Fact]
        public void LocalApplicationSettingsSaveAndLoadBack()
        {
            var settings = new LocalApplicationSettings();
            settings.DataBase.Server = "db.example";
            settings.DataBase.ConnectionCount = 4;
            settings.Notification.IgnoreOlderthan = new DateTime(2020, 5, 1);
            settings.SoftwareUsage.DefaultUnitType = 7;
            settings.SoftwareUsage.DefaultVatRate = "A";
            settings.ItemHandeling.PositionStringFormat = "0.00";
            settings.Paths.TechnicalDrawings = "drawings";
            settings.Debug.LogQuerys = true;
            // GetTempFileName already creates an empty file, so Save overwrites it. The finally
            // block deletes it even when an assertion fails.
            var file = Path.GetTempFileName();
            try
            {
                settings.Save(file);
                // This reads the file back through plain XML deserialization, so it checks what
                // was written to disk, not an in-memory copy.
                var loaded = File.ReadAllText(file).XmlDeserialize<LocalApplicationSettings>();

                Assert.Equal("db.example", loaded.DataBase.Server);
                Assert.Equal(4, loaded.DataBase.ConnectionCount);
                Assert.Equal(new DateTime(2020, 5, 1), loaded.Notification.IgnoreOlderthan);
                Assert.Equal(7L, loaded.SoftwareUsage.DefaultUnitType);
                Assert.Equal("A", loaded.SoftwareUsage.DefaultVatRate);
                Assert.Equal("0.00", loaded.ItemHandeling.PositionStringFormat);
                Assert.Equal("drawings", loaded.Paths.TechnicalDrawings);
                Assert.True(loaded.Debug.LogQuerys);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SettingPathsResolveRelativeAndDefaultFolders()
        {
            // A whitespace-only path counts as unset and falls back to the default folder under
            // the current directory.
            var paths = new SettingPaths { IncomingInvoices = " " };
            Assert.Equal(Path.Combine(Environment.CurrentDirectory, "Eingangsrechnungen"), paths.IncomingInvoicesAbsolute);
            // TechnicalDrawings was never assigned, so it also resolves to its default folder.
            Assert.Equal(Path.Combine(Environment.CurrentDirectory, "Zeichnungen"), paths.TechnicalDrawingsAbsolute);

            // An absolute path is returned unchanged, not combined with the current directory.
            var absolute = Path.Combine(Path.GetTempPath(), "wws-drawings");
            paths.TechnicalDrawings = absolute;
            Assert.Equal(absolute, paths.TechnicalDrawingsAbsolute);
        }

        [Fact]
        public void FileTypesFollowTheirExtensions()
        {
            // The upper-case extension still matches, so the match ignores case.
            Assert.Equal(WWSFileType.Image, WWSFileTypeHelper.TryGetTypeOfFile("scan.PNG"));
            Assert.Equal(WWSFileType.Text, WWSFileTypeHelper.TryGetTypeOfFile("note.txt"));
            Assert.Equal(WWSFileType.Other, WWSFileTypeHelper.TryGetTypeOfFile("invoice.pdf"));
            // An empty name gives null rather than Other.
            Assert.Null(WWSFileTypeHelper.TryGetTypeOfFile(""));
        }
    }
}
