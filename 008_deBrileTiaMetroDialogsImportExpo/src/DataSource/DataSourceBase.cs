using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using System.Collections.Generic;
using System.Linq;

namespace de.BrileTia.Metro.Dialogs.ImportExport.DataSource
{
    /// <summary>
    /// Where the rows of an import come from. Every constructible subtype is offered in the import
    /// window (through UIActions) and needs a type info attribute.
    /// </summary>
    public abstract class DataSourceBase : NotifyBaseIHaveTypeInfo
    {
        /// <summary>
        /// Raised whenever a setting changed, so the window validates and reads the source again.
        /// </summary>
        public event LSValueEventHandler<DataSourceBase, bool> IsValidAndCanReadChanged;

        /// <summary>
        /// Problems of the current settings; an entry of type Error means the source cannot be read.
        /// </summary>
        public abstract IEnumerable<ICSVValidationResult> Errors { get; }

        public virtual string ID => GetType().FullName;

        public bool IsValidAndCanRead => Errors.All(e => e.Type != ErrorType.Error);

        public abstract IDataSourceReader GetDataSourceReader();

        protected void RaiseSettingsChanged()
        {
            RaisePropertyChanged(nameof(Errors));
            RaisePropertyChanged(nameof(IsValidAndCanRead));
            IsValidAndCanReadChanged?.Invoke(this, new LSGenericEventArgs<bool>(IsValidAndCanRead));
        }
    }
}
