/*
 * Implements a command that copies an address from a person of type T into a target. CanExecute
 * defers to a supplied predicate. Execute reads the person ID and the target from callbacks at run
 * time and passes both to the address selection for T.
 */
using System;
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.GUI;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS
{
	#region Class: TakeAdresseFromPersonCommand

	/// <summary>
	/// The overrides are sealed, so subclasses only pick the person type.
	/// </summary>
	public abstract class TakeAdresseFromPersonCommand<T> : CommandBase where T : Person
	{
		#region Construction

		protected TakeAdresseFromPersonCommand(Predicate<object> canExecute, Func<long> getPersonId, Func<IHaveAddress> getTarget)
		{
			this.canExecute = canExecute;
			this.getPersonId = getPersonId;
			this.getTarget = getTarget;
		}

		#endregion

		#region Fields

		private readonly Predicate<object> canExecute;
		private readonly Func<long> getPersonId;
		private readonly Func<IHaveAddress> getTarget;

		#endregion

		#region Methods

		public sealed override bool CanExecute(object parameter)
		{
			return canExecute(parameter);
		}

		public sealed override void Execute(object parameter)
		{
			var person = getPersonId();
			var pObject = getTarget();

			// Both callbacks are evaluated on each execution, so the ID and target reflect the
			// current state, not the state at construction.
			PersonenAdressAuswahl<T>.SelectAndSet(getPersonId(), getTarget());
		}

		#endregion
	}

	#endregion
}
