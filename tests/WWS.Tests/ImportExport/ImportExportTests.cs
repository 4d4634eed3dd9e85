using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using de.BrileTia.Metro.Dialogs.ImportExport;
using de.BrileTia.Metro.Dialogs.ImportExport.DataSource;
using de.BrileTia.Metro.Dialogs.ImportExport.Sources;
using Xunit;

namespace WWS.Tests.ImportExport
{
    /// <summary>
    /// The CSV data source and the CSV export. The field sources, transformations, aggregators and map
    /// files have WPF types in their virtual members, so Mono cannot load them; they are not tested here.
    /// </summary>
    public class ImportExportTests
    {
        private static CSVDataSource Source(string content, char separator = ';', bool header = true, Encoding encoding = null)
        {
            var file = Path.GetTempFileName();
            // Without an encoding the file gets UTF-8 with a byte order mark, as an editor would
            // write it.
            File.WriteAllText(file, content, encoding ?? new UTF8Encoding(true));
            return new CSVDataSource { FileName = file, Separator = separator, FirstLineIsHeader = header };
        }

        private static List<List<string>> Rows(IDataSourceReader reader) => reader.ToList();

        [Fact]
        public void CsvFileIsReadThroughTheDataSource()
        {
            // One content that covers a separator inside quotes, doubled quotes, a CRLF inside a
            // quoted field, an empty line, and a last line ended by LF only that has fewer fields
            // than the header.
            var source = Source("Nr;Name;Text\r\n1;\"Müller; Sohn\";\"sagt \"\"hallo\"\"\r\nzweite Zeile\"\r\n\r\n2;Meier\n");
            Assert.True(source.IsValidAndCanRead);
            using (var reader = source.GetDataSourceReader())
            {
                Assert.Same(source, reader.DataSource);
                Assert.Equal(new[] { "Nr", "Name", "Text" }, reader.FieldNames);
                Assert.Equal(DataSourceReaderFlags.None, reader.Flags);
                // Two data sets: the header line and the empty line are not counted.
                Assert.Equal(2, reader.NumberOfDateSets);
                var rows = Rows(reader);
                Assert.Equal(new[] { "1", "Müller; Sohn", "sagt \"hallo\"\r\nzweite Zeile" }, rows[0]);
                Assert.Equal(new[] { "2", "Meier" }, rows[1]);
                // The rows can be read again (preview, content view and import each read them).
                Assert.Equal(rows, Rows(reader));
            }
        }

        [Fact]
        public void WithoutHeaderTheFieldNamesAreColumnLetters()
        {
            // ASCII without a BOM and a comma separator. The second row has three fields, so the
            // generated names cover the widest row: A, B, C.
            var source = Source("a,b\nc,d,e\n", ',', false, Encoding.ASCII);
            using (var reader = source.GetDataSourceReader())
            {
                Assert.Equal(new[] { "A", "B", "C" }, reader.FieldNames);
                Assert.True(reader.Flags.HasFlag(DataSourceReaderFlags.FieldNamesAreGenerated));
                Assert.Equal(new[] { "a", "b" }, Rows(reader)[0]);
                Assert.Equal(new[] { "c", "d", "e" }, Rows(reader)[1]);
            }
        }

        [Fact]
        public void ASourceWithoutReadableFileReportsAnErrorAndEachChange()
        {
            var source = new CSVDataSource();
            var changes = new List<bool>();
            source.IsValidAndCanReadChanged += (s, e) => changes.Add(e.Value);
            Assert.False(source.IsValidAndCanRead);
            Assert.Equal(ErrorType.Error, source.Errors.Single().Type);

            source.FileName = Path.Combine(Path.GetTempPath(), "missing-" + System.Guid.NewGuid() + ".csv");
            Assert.False(source.IsValidAndCanRead);
            source.FileName = Path.GetTempFileName();
            Assert.True(source.IsValidAndCanRead);
            Assert.Empty(source.Errors);
            source.Separator = ',';
            // One event per setting change, carrying the current value even when it did not flip.
            // The missing file gives false, the temp file true, and the separator change true
            // again.
            Assert.Equal(new[] { false, true, true }, changes);
        }

        [Fact]
        public void ExportedMappablesReadBackThroughTheImportSource()
        {
            var items = new[]
            {
                new TransformationValueMapperItem { Key = "a;b", Value = "x \"y\"" },
                new TransformationValueMapperItem { Key = "zeile\nzwei", Value = null },
            };
            var writer = new StringWriter();
            CSVExportDialog.WriteMappable(writer, items, ';');

            using (var reader = Source(writer.ToString()).GetDataSourceReader())
            {
                Assert.Equal(new[] { "Key", "Value" }, reader.FieldNames);
                // A null value is written so that it reads back as an empty string. The separator
                // and the newline inside keys survive the round trip.
                Assert.Equal(new[] { new[] { "a;b", "x \"y\"" }, new[] { "zeile\nzwei", "" } }, Rows(reader).Select(r => r.ToArray()));
            }
        }

        [Fact]
        public void ExportOfNoItemsWritesNothing()
        {
            var writer = new StringWriter();
            // With no items not even the header line is written.
            CSVExportDialog.WriteMappable(writer, new TransformationValueMapperItem[0], ';');
            Assert.Equal(string.Empty, writer.ToString());
        }
    }
}
