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

		/// <summary>
		/// Lets a handler be called with the bare value.
		/// </summary>
		public static implicit operator LSGenericEventArgs<T>(T value) => new LSGenericEventArgs<T>(value);
	}
}
