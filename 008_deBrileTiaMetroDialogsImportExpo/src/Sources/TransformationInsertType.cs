using de.BrileTia.UI;
namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources {
	/// <summary>
	/// Insertion type.
	/// </summary>
	public enum TransformationInsertType {
		/// <summary>
		/// Insert text at the beginning.
		/// </summary>
		[LocalizedStringLoaderDescription("beginning")]
		Beginning,
		/// <summary>
		/// Insert text at the end.
		/// </summary>
		[LocalizedStringLoaderDescription("end")]
		End,
		/// <summary>
		/// Insert text after specified text.
		/// </summary>
		[LocalizedStringLoaderDescription("afterString")]
		AfterString,
		/// <summary>
		/// Insert text before specified text.
		/// </summary>
		[LocalizedStringLoaderDescription("beforeString")]
		BeforeString,
		/// <summary>
		/// Insert text at the specified index.
		/// </summary>
		[LocalizedStringLoaderDescription("atPosition")]
		AtPosition
	}
}
