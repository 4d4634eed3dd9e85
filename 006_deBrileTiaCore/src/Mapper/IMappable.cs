/*
 * Contract for objects mapped to a table. It reads primary-key values and other values as
 * string-keyed dictionaries and fills the object from a ColumnValueSource, each with optional
 * conversion flags.
 */
using System.Collections.Generic;

namespace de.BrileTia.Core.Mapper
{
	public interface IMappable
	{
		Dictionary<string, object> GetPrimaryValues();

		Dictionary<string, object> GetPrimaryValues(MapConversionFlags flags);

		string GetTableName();

		Dictionary<string, object> GetValues(bool includePrimaryKeys = false);

		Dictionary<string, object> GetValues(MapConversionFlags flags, bool includePrimaryKeys = false);

		void Map(ColumnValueSource source);

		void Map(ColumnValueSource source, MapConversionFlags flags);
	}
}
