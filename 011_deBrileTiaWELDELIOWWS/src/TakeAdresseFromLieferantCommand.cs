using System;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS
{
	#region Class: TakeAdresseFromLieferantCommand

	/// <summary>
	/// Takes an address from a supplier into the target. Lookup is typed as a general Person, not
	/// as a more specific supplier type.
	/// </summary>
	public class TakeAdresseFromLieferantCommand : TakeAdresseFromPersonCommand<Person>
	{
		#region Construction

		public TakeAdresseFromLieferantCommand(Predicate<object> canExecute, Func<long> getPersonId, Func<IHaveAddress> getTarget) : base(canExecute, getPersonId, getTarget)
		{
		}

		#endregion
	}

	#endregion
}
