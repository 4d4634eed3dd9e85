namespace de.BrileTia.Core
{
	/// <summary>
	/// Stellt Mechanismen für die Wertbereitstellung zur Verfügung.
	/// </summary>
	public interface IValue : IValueReadOnly
	{
		/// <summary>
		/// Ruft den Wert ab oder legt diesen fest.
		/// </summary>
		new object Value { get; set; }
	}
}
