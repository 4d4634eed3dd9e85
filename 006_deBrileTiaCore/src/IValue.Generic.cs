namespace de.BrileTia.Core
{
	/// <summary>
	/// Stellt Mechanismen für die Wertbereitstellung der
	/// angegebenen Type zur Verfügung.
	/// </summary>
	/// <typeparam name="T">Typ des Wertes.</typeparam>
	public interface IValue<T> : IValue, IValueReadOnly, IValueReadOnly<T>
	{
		/// <summary>
		/// Ruft den Wert ab oder legt diesen fest.
		/// </summary>
		new T Value { get; set; }
	}
}
