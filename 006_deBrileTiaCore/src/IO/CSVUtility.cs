using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace de.BrileTia.Core.IO
{
	public static class CSVUtility
	{
		/// <summary>
		/// Writes the cells as one line; a cell holding the separator, a quote or a line break is
		/// quoted (inner quotes doubled), a null cell stays empty.
		/// </summary>
		public static void WriteCSVLine(TextWriter writer, IEnumerable<string> cells, char separator = ';')
		{
			writer.WriteLine(string.Join(separator.ToString(), cells.Select(cell => cell.Escape(separator))));
		}
	}
}
