using System;

namespace de.BrileTia.Core.Mapper
{
	/// <summary>
	/// Marks a property as a column of its object's table. Without a name the column is named like
	/// the property.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, Inherited = true)]
	public class MappableAttribute : Attribute
	{
		public MappableAttribute()
		{
		}

		public MappableAttribute(string name)
		{
			this.Name = name;
		}

		public string Name { get; }

		public MapDirection Direction { get; set; } = MapDirection.Auto;

		/// <summary>
		/// The longest string the column takes (0: no limit); setters cut to it with
		/// <see cref="MappableExtensions.ClampStringLengthToMappableMaxLength"/>.
		/// </summary>
		public int MaxStringLength { get; set; }

		/// <summary>
		/// Set into the property when the column is NULL.
		/// </summary>
		public object FallbackValueIfNull { get; set; }
	}

	/// <summary>
	/// The table a mapped class is stored in.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class TableNameAttribute : Attribute
	{
		public TableNameAttribute(string name)
		{
			this.Name = name;
		}

		public string Name { get; }
	}

	[AttributeUsage(AttributeTargets.Property, Inherited = true)]
	public class PrimaryKeyAttribute : Attribute
	{
	}

	/// <summary>
	/// The property holds the value of the property <see cref="PropertyName"/> of <see cref="Type"/>;
	/// joins between the two types are built from it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, Inherited = true)]
	public class RelationAttribute : Attribute
	{
		public RelationAttribute(Type type, string propertyName)
		{
			this.Type = type;
			this.PropertyName = propertyName;
		}

		public Type Type { get; }

		public string PropertyName { get; }
	}

	[AttributeUsage(AttributeTargets.Property, Inherited = true)]
	public class ForeignKeyAttribute : RelationAttribute
	{
		public ForeignKeyAttribute(Type type, string propertyName) : base(type, propertyName)
		{
		}
	}

	/// <summary>
	/// Marks an enum that is stored in a column; the mapper reads it from its name or number.
	/// </summary>
	[AttributeUsage(AttributeTargets.Enum)]
	public class MappableEnumAttribute : Attribute
	{
	}
}
