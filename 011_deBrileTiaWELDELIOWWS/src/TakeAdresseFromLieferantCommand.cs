using System;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS
{
	#region Class: TakeAdresseFromLieferantCommand

	/// <summary>
	/// Takes an address from a supplier into the target.
	/// </summary>
	public class TakeAdresseFromLieferantCommand : TakeAdresseFromPersonCommand<Lieferant>
	{
		#region Construction

		public TakeAdresseFromLieferantCommand(Predicate<object> canExecute, Func<long> getPersonId, Func<IHaveAddress> getTarget) : base(canExecute, getPersonId, getTarget)
		{
		}

		#endregion
	}

	#endregion
}
