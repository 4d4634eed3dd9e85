using System;

namespace de.BrileTia.Metro.Dialogs.ImportExport.DataSource
{
    /// <summary>
    /// Properties of a read data source.
    /// </summary>
    [Flags]
    public enum DataSourceReaderFlags
    {
        None = 0,
        /// <summary>
        /// The source has no header row; the field names are made up (column letters).
        /// </summary>
        FieldNamesAreGenerated = 1
    }
}
