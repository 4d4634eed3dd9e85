using de.BrileTia.Core.IO;
using de.BrileTia.Core.Mapper;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace de.BrileTia.Metro.Dialogs.ImportExport
{
    /// <summary>
    /// Writes mapped objects to a CSV file: a header row of the column names, then one row per
    /// object. Values are written in the invariant culture, as the import reads them.
    /// </summary>
    public static class CSVExportDialog
    {
        /// <summary>
        /// Asks for the file name and writes the items there (UTF-8).
        /// </summary>
        public static void ExportMappable<T>(IEnumerable<T> items, char separator) where T : IMappable
        {
            SaveFileDialog sfd = new SaveFileDialog { Filter = "CSV|*.csv", DefaultExt = ".csv" };
            if (sfd.ShowDialog() != true)
                return;
            try
            {
                using (StreamWriter writer = new StreamWriter(sfd.FileName, false, new UTF8Encoding(true)))
                    WriteMappable(writer, items, separator);
            }
            catch (Exception ex)
            {
                MetroMessageBox.ShowError(ex, MessageBoxButton.OK, null);
            }
        }

        /// <summary>
        /// The columns are those of the first item; nothing is written for no items.
        /// </summary>
        public static void WriteMappable<T>(TextWriter writer, IEnumerable<T> items, char separator) where T : IMappable
        {
            List<string> columns = null;
            foreach (T item in items)
            {
                Dictionary<string, object> values = item.GetValues(MapConversionFlags.IgnoreDirection, true);
                if (columns == null)
                {
                    columns = values.Keys.ToList();
                    CSVUtility.WriteCSVLine(writer, columns, separator);
                }
                CSVUtility.WriteCSVLine(writer, columns.Select(c => values.TryGetValue(c, out object value) ? Convert.ToString(value, CultureInfo.InvariantCulture) : null), separator);
            }
        }
    }
}
