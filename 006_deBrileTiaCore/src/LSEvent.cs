using System;

namespace de.BrileTia.Core
{
	/// <summary>
	/// Stellt eine EventHandler-Delegate-Methode für generischen Type dar,
	/// die ein <see cref="EventArgs"/> verwenden. Diese werden veröffentlicht,
	/// um ein Ereignis in Klassen auszulösen, die vom <see cref="EventArgs"/>
	/// Delegaten abgeleitet ist.
	/// </summary>
	/// <typeparam name="TSource">Typ des Sendenden Objektes.</typeparam>
	/// <param name="source">Der Sendende des Ereignisses.</param>
	/// <param name="e">Die <see cref="EventArgs"/> des Ereignisses.</param>
	public delegate void LSEventHandler<TSource>(TSource source, EventArgs e);

	/// <summary>
	/// Stellt eine EventHandler-Delegate-Methode für generischen Type dar,
	/// die generische Objekt verwenden. Diese werden veröffentlicht, um ein
	/// Ereignis in Klassen auszulösen, die vom <see cref="EventArgs"/>
	/// Delegaten abgeleitet ist.
	/// </summary>
	/// <typeparam name="TSource">Typ des Sendenden Objektes.</typeparam>
	/// <typeparam name="TArg">Typ des Ereignisparameters.</typeparam>
	/// <param name="source">Der Sendende des Ereignisses.</param>
	/// <param name="e">Die <see cref="EventArgs"/> des Ereignisses.</param>
    public delegate void LSEventHandler<TSource, TArg>(TSource source, TArg e)
        where TArg : EventArgs;

	/// <summary>
	/// Stellt eine EventHandler-Delegate-Methode für generischen Type dar,
	/// die generische Objekt verwenden. Diese werden veröffentlicht, um ein
	/// Ereignis in Klassen auszulösen, die vom <see cref="EventArgs"/>
	/// Delegaten abgeleitet ist.
	/// </summary>
	/// <typeparam name="TSource">Typ des Sendenden Objektes.</typeparam>
	/// <typeparam name="TValue">Typ des Ereignisparameters.</typeparam>
	/// <param name="source">Der Sendende des Ereignisses.</param>
	/// <param name="e">Die <see cref="EventArgs"/> des Ereignisses.</param>
	public delegate void LSValueEventHandler<TSource, TValue>(TSource source, LSGenericEventArgs<TValue> e);
}
