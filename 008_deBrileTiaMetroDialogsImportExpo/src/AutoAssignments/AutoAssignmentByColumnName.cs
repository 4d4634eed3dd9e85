using de.BrileTia.Metro.Dialogs.ImportExport.DataSource;
using de.BrileTia.Metro.Dialogs.ImportExport.Sources;
using System;
using System.Collections.Generic;

namespace de.BrileTia.Metro.Dialogs.ImportExport.AutoAssignments
{
    /// <summary>
    /// Assigns each target whose key or name equals a header of the file (trimmed, any case) to
    /// that column.
    /// </summary>
    [ResolvedTypeInfo("csvImportAutoAssignmentByColumnName", "csvImportAutoAssignmentByColumnNameDescription")]
    public class AutoAssignmentByColumnName : AutoAssignmentBase
    {
        public override List<TargetAssignment> Assign(IDataSourceReader reader, TargetField[] targetFields)
        {
            List<TargetAssignment> ret = new List<TargetAssignment>();
            // Generated field names do not come from the file, so nothing is matched against them.
            if (reader.Flags.HasFlag(DataSourceReaderFlags.FieldNamesAreGenerated))
                return ret;
            foreach (TargetField target in targetFields)
            {
                foreach (string header in reader.FieldNames)
                {
                    // Trimmed, so a header " name " still matches a target named "Name".
                    string name = header?.Trim();
                    if (string.Equals(name, target.Key, StringComparison.OrdinalIgnoreCase) || string.Equals(name, target.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        ret.Add(new TargetAssignment(target, new FieldSourceByColumnName { FieldName = name }));
                        // Only the first matching header counts for a target, but one header may
                        // serve several targets.
                        break;
                    }
                }
            }
            return ret;
        }
    }
}
