using System;
using System.Reflection;

namespace de.BrileTia.Core.Mapper
{
	/// <summary>
	/// One mapped property: its column <see cref="Name"/>, the property and how it is mapped.
	/// </summary>
	public class FieldInfo
	{
		public FieldInfo(PropertyInfo property, MappableAttribute mappable, bool primaryKey)
		{
			this.Property = property;
			this.Attribute = mappable;
			this.Name = mappable?.Name ?? property.Name;
			this.Flags = primaryKey ? FieldFlags.PrimaryKey : FieldFlags.None;
			this.Relation = (RelationAttribute)System.Attribute.GetCustomAttribute(property, typeof(RelationAttribute), true);
			var direction = mappable?.Direction ?? MapDirection.Auto;
			this.Direction = (property.CanWrite ? direction & MapDirection.ToObject : MapDirection.None)
				| (property.CanRead ? direction & MapDirection.FromObject : MapDirection.None);
		}

		/// <summary>
		/// The column name.
		/// </summary>
		public string Name { get; }

		public PropertyInfo Property { get; }

		public MappableAttribute Attribute { get; }

		public FieldFlags Flags { get; }

		/// <summary>
		/// <see cref="MapDirection.ToObject"/> when the column is read into the property,
		/// <see cref="MapDirection.FromObject"/> when the property is written to the table.
		/// </summary>
		public MapDirection Direction { get; }

		/// <summary>
		/// The <see cref="RelationAttribute"/> or <see cref="ForeignKeyAttribute"/> of the property.
		/// </summary>
		public RelationAttribute Relation { get; }

		public bool IsPrimaryKey => this.Flags.HasFlag(FieldFlags.PrimaryKey);

		public override string ToString() => this.Name;
	}
}
