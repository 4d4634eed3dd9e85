/*
 * Turns an underscore-separated name into a PascalCase type name. Null or whitespace input returns
 * null.
 */
using System;
using System.Linq;
using System.Text;

namespace de.BrileTia.CodeGenerator.CSharp
{
	public static class TypeNameConverter
	{
		public static unsafe string? Convert(string name)
		{
			if (String.IsNullOrWhiteSpace(name))
				return null;

			// A name with no lowercase letters is lowered after each capital, so "VK_FORMAT"
			// becomes "VkFormat". A mixed-case "my_name" becomes "MyName" and keeps its other
			// letters as they are.
			var allUpperCase = IsAllUpperCase(name);

			var output = new StringBuilder(name.Length);
			var isNextUpper = true; //als erstes direkt

			fixed (char* source = name)
			{
				for (var i = 0; i < name.Length; i++)
				{
					var curChar = source[i];
					if (curChar == '_')
					{
						isNextUpper = true;
						continue;
					}

					if (isNextUpper)
					{
						curChar = char.ToUpper(curChar);
						isNextUpper = false;
					}
					else
					{
						if (allUpperCase)
							curChar = char.ToLower(curChar);
					}

					output.Append(curChar);
				}
			}
			return output.ToString();
		}

		/// <summary>
		/// Non-letters are ignored, so a name with no letters at all also counts as all upper case.
		/// </summary>
		private static unsafe bool IsAllUpperCase(string name)
		{
			fixed (char* source = name)
			{
				for (var i = 0; i < name.Length; i++)
				{
					if (char.IsLetter(source[i]) && !char.IsUpper(source[i]))
						return false;
				}
			}
			return true;
		}
	}
}
