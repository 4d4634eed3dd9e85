using System;
using System.ComponentModel;

namespace de.BrileTia.Core
{
	/// <summary>
	/// Beschreibungstext eines Elements, z.B. eines Enum-Wertes.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class LSDescriptionAttribute : DescriptionAttribute
	{
		public LSDescriptionAttribute(string description) : base(description)
		{
		}
	}
}
