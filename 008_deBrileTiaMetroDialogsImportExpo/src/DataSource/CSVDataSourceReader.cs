using de.BrileTia.Core.Data;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace de.BrileTia.Metro.Dialogs.ImportExport.DataSource
{
    /// <summary>
    /// The rows of a CSV file, read completely on creation, so they can be enumerated any number of
    /// times (preview, content view, import).
    /// </summary>
    internal sealed class CSVDataSourceReader : IDataSourceReader
    {
        private readonly List<List<string>> rows;

        public CSVDataSourceReader(CSVDataSource source, byte[] content)
        {
            DataSource = source;
            string text;
            // UTF-8 when the bytes are valid UTF-8, else the system's ANSI code page (Excel's CSV).
            try
            {
                // throwOnInvalidBytes makes bad bytes throw instead of becoming replacement
                // characters, which triggers the fallback.
                text = new UTF8Encoding(false, true).GetString(content);
            }
            catch (DecoderFallbackException)
            {
                text = Encoding.Default.GetString(content);
            }
            // A leading byte order mark is dropped so it does not stick to the first header.
            rows = Parse(text.TrimStart('\uFEFF'), source.Separator);
            // With no rows at all, even FirstLineIsHeader gives no field names and the generated
            // flag.
            if (source.FirstLineIsHeader && rows.Count > 0)
            {
                // The header row is removed, so enumeration and NumberOfDateSets cover data rows
                // only.
                FieldNames = rows[0].AsReadOnly();
                rows.RemoveAt(0);
            }
            else
            {
                // Names cover the widest row, e.g. rows of 2 and 5 cells give five names.
                int columns = rows.Count == 0 ? 0 : rows.Max(r => r.Count);
                FieldNames = Enumerable.Range(0, columns).Select(Excel.ExcelColumnFromArrayIndex).ToList().AsReadOnly();
                Flags = DataSourceReaderFlags.FieldNamesAreGenerated;
            }
        }

        public DataSourceBase DataSource { get; }
        public ReadOnlyCollection<string> FieldNames { get; }
        public DataSourceReaderFlags Flags { get; }
        public int NumberOfDateSets => rows.Count;

        public void Dispose()
        {
        }

        public IEnumerator<List<string>> GetEnumerator() => rows.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Splits the text into rows of cells; empty lines are skipped.
        /// </summary>
        internal static List<List<string>> Parse(string text, char separator)
        {
            List<List<string>> result = new List<List<string>>();
            List<string> row = new List<string>();
            StringBuilder cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    // Inside quotes separators and line breaks are kept, and "" gives one quote.
                    if (c != '"')
                        cell.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"')
                        cell.Append(text[++i]);
                    else
                        quoted = false;
                }
                else if (c == '"')
                    quoted = true;
                else if (c == separator)
                {
                    row.Add(cell.ToString());
                    cell.Clear();
                }
                else if (c == '\r' || c == '\n')
                {
                    // CR LF counts as one break; a lone CR or LF ends a row too.
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                        i++;
                    EndRow();
                }
                else
                    cell.Append(c);
            }
            // Closes the last row, which needs no trailing line break.
            EndRow();
            return result;

            void EndRow()
            {
                row.Add(cell.ToString());
                cell.Clear();
                // One empty cell is a blank line and is dropped; ";" gives two empty cells and is
                // kept. Rows may differ in length.
                if (row.Count > 1 || row[0].Length > 0)
                    result.Add(row);
                row = new List<string>();
            }
        }
    }
}
