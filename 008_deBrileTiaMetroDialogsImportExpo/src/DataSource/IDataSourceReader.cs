/*
 * Declares a disposable reader that yields records as lists of strings and reports its source,
 * field names, flags and record count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace de.BrileTia.Metro.Dialogs.ImportExport.DataSource {
	public interface IDataSourceReader : IEnumerable<List<string>>, IEnumerable, IDisposable {
		DataSourceBase DataSource { get; }

		ReadOnlyCollection<string> FieldNames { get; }

		DataSourceReaderFlags Flags { get; }

		int NumberOfDateSets { get; }
	}
}
