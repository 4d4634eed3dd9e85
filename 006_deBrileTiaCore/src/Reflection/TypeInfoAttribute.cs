using System;

namespace de.BrileTia.Core.Reflection
{
	/// <summary>
	/// Gives a class its user-friendly name and description; <see cref="GetInfo"/> reads it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public abstract class TypeInfoAttribute : Attribute, ITypeInfo
	{
		public abstract string Name { get; }

		public abstract string Description { get; }

		public Type Type { get; private set; }

		/// <summary>
		/// Returns the info attribute of the type; without one it throws, or returns null for
		/// Default and Null.
		/// </summary>
		public static ITypeInfo GetInfo(Type type, ErrorHandling errorHandling)
		{
			var attribute = (TypeInfoAttribute)GetCustomAttribute(type, typeof(TypeInfoAttribute), true);

			if (attribute == null)
			{
				if (errorHandling == ErrorHandling.Throw)
				{
					throw new ArgumentException("Type " + type.FullName + " does not define an Attribute of Type " + typeof(TypeInfoAttribute).FullName + "!", nameof(type));
				}

				return null;
			}

			attribute.Type = type;
			return attribute;
		}
	}
}
