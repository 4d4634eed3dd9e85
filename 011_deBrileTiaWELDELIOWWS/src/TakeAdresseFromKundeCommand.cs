/*
 * Binds the generic address-taking command to Kunde. The three callbacks pass unchanged to the
 * base constructor.
 */
using System;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS
{
	#region Class: TakeAdresseFromKundeCommand

	public class TakeAdresseFromKundeCommand : TakeAdresseFromPersonCommand<Kunde>
	{
		#region Construction

		public TakeAdresseFromKundeCommand(Predicate<object> canExecute, Func<long> getPersonId, Func<IHaveAddress> getTarget) : base(canExecute, getPersonId, getTarget)
		{
		}

		#endregion
	}

	#endregion
}
