using de.BrileTia.Core.UI;
using de.BrileTia.Metro.Dialogs.ImportExport.DataSource;
using System.Collections.Generic;
using System.IO;
using System.Windows.Threading;

namespace de.BrileTia.Metro.Dialogs.ImportExport.MapFiles
{
    /// <summary>
    /// A file format for saved assignment maps (which source fills which target field). Every
    /// constructible subtype is offered in the import window and needs a type info attribute.
    /// </summary>
    public abstract class MapFileReaderWriterBase : NotifyBaseIHaveTypeInfo
    {
        /// <summary>
        /// The extension of the format, with or without leading dot.
        /// </summary>
        public abstract string FileExtension { get; }

        public virtual bool IsReadonly => false;

        /// <summary>
        /// <see cref="FileExtension"/> in lower case with one leading dot, e.g. ".xml".
        /// </summary>
        public string NormalizedFileExtension => "." + FileExtension.TrimStart('.').ToLowerInvariant();

        /// <summary>
        /// Returns the assignments of the map for the known targets; targets unknown here are left
        /// out.
        /// </summary>
        public abstract List<TargetAssignment> Read(Stream stream, DataSourceBase dataSource, TargetField[] targetFields, Dispatcher dispatcher);

        /// <summary>
        /// False when the assignments cannot be written in this format.
        /// </summary>
        public virtual bool ValidateWrite(List<TargetAssignment> assignments) => true;

        public abstract void Write(Stream stream, DataSourceBase dataSource, List<TargetAssignment> assignments);
    }
}
