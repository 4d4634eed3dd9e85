#region Using Directives

using System;

#endregion

namespace de.BrileTia.Core
{
	/// <summary>
	/// Stellt eine Generische Clone Mehode zur Verfügung.
	/// </summary>
	public interface ICloneable<out T> : ICloneable
	{
		/// <summary>
		/// Erstellt eine neue Objektreferenz, die eine Kopie dieses <see cref="ICloneable{T}"/>-Objektes ist.
		/// </summary>
		/// <returns>
		/// Ein Objekt, das eine Kopie dieses Objekts beinhaltet.
		/// </returns>
		new T Clone();
	}
}
