using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace de.BrileTia.Core.Mapper
{
	/// <summary>
	/// The mapped fields of a type: each public property with a <see cref="MappableAttribute"/> or a
	/// <see cref="PrimaryKeyAttribute"/>, unless its direction is <see cref="MapDirection.None"/>.
	/// </summary>
	public class Map : IEnumerable<FieldInfo>
	{
		public Map(Type type)
		{
			this.Type = type;
			this.TableName = ((TableNameAttribute)Attribute.GetCustomAttribute(type, typeof(TableNameAttribute), true))?.Name ?? type.Name;
			foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (property.GetIndexParameters().Length > 0)
				{
					continue;
				}

				var mappable = (MappableAttribute)Attribute.GetCustomAttribute(property, typeof(MappableAttribute), true);
				var primaryKey = Attribute.IsDefined(property, typeof(PrimaryKeyAttribute), true);
				if ((mappable != null || primaryKey) && mappable?.Direction != MapDirection.None)
				{
					this.Fields.Add(new FieldInfo(property, mappable, primaryKey));
				}
			}
		}

		public Type Type { get; }

		public string TableName { get; }

		public List<FieldInfo> Fields { get; } = new List<FieldInfo>();

		public IEnumerable<FieldInfo> PrimaryKeys => this.Fields.Where(f => f.IsPrimaryKey);

		/// <summary>
		/// The field of the property, or null.
		/// </summary>
		public FieldInfo GetByPropertyName(string propertyName) => this.Fields.FirstOrDefault(field => field.Property.Name == propertyName);

		public IEnumerator<FieldInfo> GetEnumerator() => this.Fields.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
	}
}
