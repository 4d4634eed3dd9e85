using de.BrileTia.UI;
namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources {
	/// <summary>
	/// Number round type.
	/// </summary>
	public enum TransformationRoundNumberType {
		/// <summary>
		/// Number rounding floor.
		/// </summary>
		[LocalizedStringLoaderDescription("numberRoundingFloor")]
		Floor,
		/// <summary>
		/// Number rounding ceiling.
		/// </summary>
		[LocalizedStringLoaderDescription("numberRoundingCeiling")]
		Ceiling,
		/// <summary>
		/// Round numbers.
		/// </summary>
		[LocalizedStringLoaderDescription("numberRoundingUpOrDown")]
		Round
	}
}
