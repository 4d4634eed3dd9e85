namespace de.BrileTia.Metro.Dialogs.ImportExport.Sources {
	/// <summary>
	/// Kind of reload that should trigger when source was changed.
	/// </summary>
	public enum FieldSourceReloadKind {
		/// <summary>
		/// Normal reload, comparing existing list values to new values
		/// and only update when nessesary.
		/// </summary>
		Normal,
		/// <summary>
		/// Full reload, filling the existing collection with new values
		/// in any case. This may cause UI flickering.
		/// </summary>
		FullReload
	}

	/// <summary>
	/// Additional information about a source item.
	/// </summary>
	public interface IFieldSourceInfo {
		/// <summary>
		/// The description of the source item.
		/// </summary>
		string Description { get; }

		/// <summary>
		/// True, if this is an important source item and should be highlighted
		/// to the user.
		/// </summary>
		bool IsImportant { get; }

		/// <summary>
		/// The name of the source item.
		/// </summary>
		string Name { get; }
	}
}
