using System.Runtime.CompilerServices;

namespace de.BrileTia.Core.Mapper
{
	public static class MappableExtensions
	{
		/// <summary>
		/// Cuts the value to the <see cref="MappableAttribute.MaxStringLength"/> of the owner's
		/// property (the calling setter's by default); no limit leaves it as it is.
		/// </summary>
		public static string ClampStringLengthToMappableMaxLength(this string value, object owner, [CallerMemberName] string propertyName = null)
		{
			var max = MappableObject.GetMap(owner.GetType()).GetByPropertyName(propertyName)?.Attribute?.MaxStringLength ?? 0;
			return max > 0 ? value.ClampStringLength(max) : value;
		}
	}
}
