namespace de.BrileTia.Core
{
	/// <summary>
	/// Stellt Mechanismen für die Wertbereitstellung der
	/// angegebenen Type zur Verfügung.
	/// </summary>
	/// <typeparam name="T">Typ des Wertes.</typeparam>
	public interface IValueReadOnly<out T> : IValueReadOnly
	{
		/// <summary>
		/// Ruft den Wert ab.
		/// </summary>
		new T Value { get; }
	}
}
