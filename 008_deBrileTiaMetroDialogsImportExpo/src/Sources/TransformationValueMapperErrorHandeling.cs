using de.BrileTia.UI;
namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources {
	/// <summary>
	/// Transformation value mapper error handeling.
	/// </summary>
	public enum TransformationValueMapperErrorHandeling {
		/// <summary>
		/// Return input value.
		/// </summary>
		[LocalizedStringLoaderDescription("returnInputValue")]
		ReturnInput,
		/// <summary>
		/// Throw exception.
		/// </summary>
		[LocalizedStringLoaderDescription("cancelOnError")]
		Throw,
		/// <summary>
		/// Fallback value.
		/// </summary>
		[LocalizedStringLoaderDescription("value")]
		FallbackValue
	}
}
