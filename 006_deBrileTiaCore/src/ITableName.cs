/*
 * Contract for objects that expose a read-only table name string.
 */
namespace de.BrileTia.Core
{
	public interface ITableName
	{
		string TableName { get; }
	}
}
