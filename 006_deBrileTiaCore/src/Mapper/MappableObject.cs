using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace de.BrileTia.Core.Mapper
{
	/// <summary>
	/// Base of the mapped objects: reads its mapped properties from a row and gives their values by
	/// column name. The static members give the <see cref="Map"/> of any type.
	/// </summary>
	[Serializable]
	public abstract class MappableObject : IMappable
	{
		private static readonly ConcurrentDictionary<Type, Map> maps = new ConcurrentDictionary<Type, Map>();

		#region Static lookups

		public static Map GetMap(Type type) => maps.GetOrAdd(type, t => new Map(t));

		public static IEnumerable<FieldInfo> GetFields<T>() => GetMap(typeof(T)).Fields;

		public static IEnumerable<FieldInfo> GetPrimaryKeyInfos(Type type) => GetMap(type).PrimaryKeys;

		public static string GetTableName<T>() => GetMap(typeof(T)).TableName;

		/// <summary>
		/// The column name of the mapped property; null, or an exception when throwException is
		/// set, if the property is not mapped.
		/// </summary>
		public static string GetFieldByPropertyName<T>(string propertyName, bool throwException = true) => GetFieldByPropertyName(typeof(T), propertyName, throwException);

		public static string GetFieldByPropertyName(Type type, string propertyName, bool throwException = true)
		{
			var field = GetMap(type).GetByPropertyName(propertyName);
			if (field == null && throwException)
			{
				throw new ArgumentException($"'{propertyName}' is no mapped property of {type.FullName}", nameof(propertyName));
			}

			return field?.Name;
		}

		#endregion

		#region IMappable

		public virtual string GetTableName() => GetMap(this.GetType()).TableName;

		public Dictionary<string, object> GetPrimaryValues() => this.GetPrimaryValues(MapConversionFlags.None);

		public virtual Dictionary<string, object> GetPrimaryValues(MapConversionFlags flags)
			=> GetMap(this.GetType()).PrimaryKeys.ToDictionary(field => field.Name, field => ToColumnValue(field.Property.GetValue(this), flags));

		public Dictionary<string, object> GetValues(bool includePrimaryKeys = false) => this.GetValues(MapConversionFlags.None, includePrimaryKeys);

		/// <summary>
		/// The values of the fields that are written to the table, by column name.
		/// </summary>
		public virtual Dictionary<string, object> GetValues(MapConversionFlags flags, bool includePrimaryKeys = false)
		{
			var result = new Dictionary<string, object>();
			foreach (var field in GetMap(this.GetType()))
			{
				if ((includePrimaryKeys || !field.IsPrimaryKey) && field.Property.CanRead
					&& (field.Direction.HasFlag(MapDirection.FromObject) || flags.HasFlag(MapConversionFlags.IgnoreDirection)))
				{
					result[field.Name] = ToColumnValue(field.Property.GetValue(this), flags);
				}
			}

			return result;
		}

		public void Map(ColumnValueSource source) => this.Map(source, MapConversionFlags.None);

		/// <summary>
		/// Sets each field that is read into the object from the column of its name; columns the
		/// source does not hold leave the property as it is.
		/// </summary>
		public virtual void Map(ColumnValueSource source, MapConversionFlags flags)
		{
			foreach (var field in GetMap(this.GetType()))
			{
				if (field.Property.CanWrite && (field.Direction.HasFlag(MapDirection.ToObject) || flags.HasFlag(MapConversionFlags.IgnoreDirection))
					&& source.TryGet(field.Name, out var value))
				{
					if ((value == null || value is DBNull) && field.Attribute?.FallbackValueIfNull != null)
					{
						value = field.Attribute.FallbackValueIfNull;
					}

					value = value.ChangeType(field.Property.PropertyType);
					if (value is DateTime time && flags.HasFlag(MapConversionFlags.UTCDateTime))
					{
						value = DateTime.SpecifyKind(time, DateTimeKind.Utc).ToLocalTime();
					}

					field.Property.SetValue(this, value);
				}
			}
		}

		#endregion

		private static object ToColumnValue(object value, MapConversionFlags flags)
			=> value is DateTime time && flags.HasFlag(MapConversionFlags.UTCDateTime) ? time.ToUniversalTime() : value;
	}
}
