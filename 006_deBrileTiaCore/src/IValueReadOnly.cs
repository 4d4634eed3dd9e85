namespace de.BrileTia.Core
{
	/// <summary>
	/// Stellt Mechanismen für die Wertbereitstellung zur Verfügung.
	/// </summary>
	public interface IValueReadOnly
	{
		/// <summary>
		/// Ruft den Wert ab.
		/// </summary>
		object Value { get; }
	}
}
