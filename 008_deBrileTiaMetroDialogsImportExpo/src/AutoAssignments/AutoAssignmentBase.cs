using de.BrileTia.Core.UI;
using de.BrileTia.Metro.Dialogs.ImportExport.DataSource;
using System.Collections.Generic;

namespace de.BrileTia.Metro.Dialogs.ImportExport.AutoAssignments
{
    /// <summary>
    /// A rule that picks sources for target fields by looking at the file. Every constructible
    /// subtype is offered in the import window and needs a type info attribute.
    /// </summary>
    public abstract class AutoAssignmentBase : NotifyBaseIHaveTypeInfo
    {
        /// <summary>
        /// Returns a source for each target the rule can assign; others are not listed.
        /// </summary>
        public abstract List<TargetAssignment> Assign(IDataSourceReader reader, TargetField[] targetFields);
    }
}
