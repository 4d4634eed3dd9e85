using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace de.BrileTia.CodeGenerator.CCpp
{
	public sealed class IncludeOtherGenerator : IInclude
	{
		public IncludeOtherGenerator(CodeFileGenerator parent, CodeFileGenerator include)
		{
			Parent = parent;
			Include = include;
		}

		public CodeFileGenerator Include { get; }
		public CodeFileGenerator Parent { get; }

		public static IncludeOtherGenerator FromGenericType<TToInclude>(CodeFileGenerator parent) where TToInclude : CodeFileGenerator, new()
			=> new(parent, new TToInclude());


		public void WriteValue(TextWriter writer, int indents)
		{
			// Builds a relative path from the parent's file to the included file, e.g. parent
			// "a/b/x.h" and include "a/c/y.h" give "../c/y.h".
			writer.Write("#include \"");

			//get the absolute path of own file path and include path
			var parentPathFull = Path.GetFullPath(Parent.FilePath);
			var includeFullPath = Path.GetFullPath(Include.FilePath);

			//split both paths in its segments
			var parentSeq = SplitPath(parentPathFull);
			var includeSeq = SplitPath(includeFullPath);

			//remove the shared segments
			RemoveSharedPathSegments(parentSeq, includeSeq);


			// One segment left on each side means both files share a directory, so only the
			// file name of the include is written.
			if (parentSeq.Count == 1 && includeSeq.Count == 1)
			{
				writer.Write(includeSeq[0]);
			}
			else
			{
				//write back slashes for above base directories
				for (var i = 0; i < parentSeq.Count - 1/* remove last */; i++)
				{
					writer.Write("..");
					writer.Write(Path.DirectorySeparatorChar);
				}

				//write include stuff
				for (var i = 0; i < includeSeq.Count; i++)
				{
					if (i != 0)
						writer.Write(Path.DirectorySeparatorChar);
					writer.Write(includeSeq[i]);
				}
			}
			writer.Write('\"');
		}

		private static int RemoveSharedPathSegments(List<string> parent, List<string> include)
		{
			var removed = 0;
			while (parent.Count > 0 && include.Count > 0)
			{
				// Segments are compared ignoring case, matching file systems that do so.
				if (!String.Equals(parent[0], include[0], StringComparison.OrdinalIgnoreCase))
					break;

				parent.RemoveAt(0);
				include.RemoveAt(0);
				removed++;
			}
			return removed;
		}

		/// <summary>
		/// Repeated or leading separators produce no empty segments, so "/a//b" gives "a" and "b".
		/// </summary>
		private static List<string> SplitPath(string path)
		{
			var segments = new List<string>();
			var segment = new System.Text.StringBuilder(path.Length);
			for (var i = 0; i < path.Length; i++)
			{
				var c = path[i];

				if (c == Path.DirectorySeparatorChar || c == Path.AltDirectorySeparatorChar)
				{
					if (segment.Length > 0)
						segments.Add(segment.ToString());
					segment.Clear();
				}
				else
				{
					segment.Append(c);
				}
			}

			if (segment.Length > 0)
				segments.Add(segment.ToString());

			return segments;
		}
	}
}
