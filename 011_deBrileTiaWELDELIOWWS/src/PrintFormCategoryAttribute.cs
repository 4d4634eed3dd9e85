/*
 * Declares two attributes used as markers. NoWindowStateSaveAttribute carries no data.
 * PrintFormCategoryAttribute tags a field with one PrintFormKey category.
 */
using System;
using de.BrileTia.WELDELIO.WWS.GUI;

namespace de.BrileTia.WELDELIO.WWS
{
	#region Class: NoWindowStateSaveAttribute

	internal class NoWindowStateSaveAttribute : Attribute
	{
		#region Construction
		#endregion
	}

	#endregion

	#region Class: PrintFormCategoryAttribute

	/// <summary>
	/// It is limited to fields, and a field takes at most one category.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	internal class PrintFormCategoryAttribute : Attribute
	{
		#region Construction

		public PrintFormCategoryAttribute(PrintFormKey category)
		{
			Category = category;
		}

		#endregion

		#region Properties

		public PrintFormKey Category { get; }

		#endregion
	}

	#endregion
}
