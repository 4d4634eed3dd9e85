/*
 * Extension lookups over the target-to-source assignment dictionary, matching entries by the
 * target field's Key, either directly or through the key a mappable type reports for a property
 * name.
 */
using de.BrileTia.Metro.Dialogs.ImportExport.Sources;
using System.Collections.Generic;

namespace de.BrileTia.Metro.Dialogs.ImportExport
{
	public static class CSVImportDialogExtensions
	{
		public static FieldSourceBase GetSource(this Dictionary<TargetField, FieldSourceBase> dic, string key)
		{
			if (dic == null) return null;
			if (key == null) return null;
			// A linear scan where the first entry whose target Key equals the given key wins, so
			// an unknown key returns null, just like a null dictionary or key.
			foreach (var kv in dic)
			{
				if (kv.Key.Key == key)
					return kv.Value;
			}
			return null;
		}

		public static FieldSourceBase GetSource<T>(this Dictionary<TargetField, FieldSourceBase> dic, string nameofProperty) where T : Core.Mapper.MappableObject
		{
			var key = Core.Mapper.MappableObject.GetFieldByPropertyName<T>(nameofProperty, false);
			return dic.GetSource(key);
		}

		public static bool IsAssigned(this Dictionary<TargetField, FieldSourceBase> dic, string key)
		{
			var s = dic.GetSource(key);
			if (s == null) return false;
			// A missing source and an explicit FieldSourceNoAssignment placeholder both count as
			// not assigned.
			return s is FieldSourceNoAssignment == false;

		}

		public static bool IsAssigned<T>(this Dictionary<TargetField, FieldSourceBase> dic, string nameofProperty) where T : Core.Mapper.MappableObject
		{
			var key = Core.Mapper.MappableObject.GetFieldByPropertyName<T>(nameofProperty, false);
			return dic.IsAssigned(key);
		}
	}
}
