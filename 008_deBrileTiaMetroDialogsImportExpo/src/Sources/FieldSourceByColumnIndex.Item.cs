/*
 * Holds one entry of the column list offered for position-based selection. The key of each
 * index/name pair becomes Index and its value becomes FieldName, and ColumnString is computed once
 * from the index when the entry is created.
 */
using System.Collections.Generic;
using de.BrileTia.Core.Data;
using static de.BrileTia.Core.Data.Excel;

namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources
{
    public partial class FieldSourceByColumnIndex
    {
        public class Item
        {
            internal Item(KeyValuePair<int, string> indexAndField)
            {
                Index = indexAndField.Key;
                FieldName = indexAndField.Value;
                ColumnString = ExcelColumnFromArrayIndex(indexAndField.Key);
            }
            public string ColumnString { get; }
            public string FieldName { get; }
            public int Index { get; }
        }
    }
}
