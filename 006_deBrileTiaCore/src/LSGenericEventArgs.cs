using System;

namespace de.BrileTia.Core
{
	/// <summary>
	/// Ereignisparameter, die einen Wert des angegebenen Typs tragen.
	/// </summary>
	/// <typeparam name="T">Typ des Wertes.</typeparam>
	public class LSGenericEventArgs<T> : EventArgs, IValueReadOnly<T>
	{
		public LSGenericEventArgs(T value)
		{
			this.Value = value;
		}

		/// <summary>
		/// Ruft den Wert des Ereignisses ab.
		/// </summary>
		public T Value { get; }

		object IValueReadOnly.Value => this.Value;
	}
}
