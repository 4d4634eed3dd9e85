/*
 * Abstract base for editing positions whose quantity is limited by an upper bound. Subclasses
 * supply the SQL for that bound through GetMaxSelectbuilder. The constructor loads it into
 * MaxMenge on a background task, and the default note is read from the Freitext of the linked
 * order position.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.Data;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;
using static de.BrileTia.UI.AppEx;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
	abstract class MengeUsedPositionBearbeitenViewModel<T> : PositionBearbeitenViewModel<T> where T: MengePositionBase, new()
	{
		/// <summary>
		/// Stays null until the background load finishes, and also stays null if that load throws.
		/// </summary>
		int? _MaxMenge;
		public int? MaxMenge
		{
			get => this._MaxMenge;
			set
			{
				this._MaxMenge = value;
				this.RaisePropertyChanged(nameof(MaxMenge));
			}
		}

		#region Misc Methods
		abstract protected SelectBuilder GetMaxSelectbuilder();
		#endregion

		/// <summary>
		/// Extends the base list of test queries with the note query and the maximum-quantity
		/// query, each keyed by its method name.
		/// </summary>
		public override IEnumerable<KeyValuePair<string, IQueryBuilder>> GetCommandsForTesting()
		{
			return base.GetCommandsForTesting()
				.Add(nameof(this.GetGetDefaultNoteSelectbuilder), this.GetGetDefaultNoteSelectbuilder)
				.Add(nameof(this.GetMaxSelectbuilder), this.GetMaxSelectbuilder);
		}

		protected override string GetDefaultNote()
		{
			return ConnectionHandler.SqlExecuteScalar<string>(this.GetGetDefaultNoteSelectbuilder());
		}

		private SelectBuilder GetGetDefaultNoteSelectbuilder()
		{
			return new()
			{
				Fields = Field.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.Freitext)),
				From = TableName.FromMappableObject<AngebotAuftragPosition>(),
				Where = FieldValueComparer.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.ID), Operator.Equal, this.Item.AngebotAuftragPositionID, true)
			};
		}

		public MengeUsedPositionBearbeitenViewModel(T position, IEnumerable<T> allOtherItems)
			: base(position, allOtherItems)
		{
			// The load runs asynchronously, so MaxMenge can still be null right after construction
			// and is set later with a change notification.
			Task.Run(() => this.LoadMenge());
		}

		private void LoadMenge()
		{
			try
			{
				// If the query returns no value, the maximum becomes 0 rather than null. A failed
				// query leaves MaxMenge unchanged and shows the error text in a message box.
				this.MaxMenge = ConnectionHandler.SqlExecuteScalar<int?>(this.GetMaxSelectbuilder()) ?? 0;
			}
			catch (Exception ex)
			{
				Metro.Dialogs.MetroMessageBox.Show(CurrentAppEx.FindString("getAmountErrorMessage", ex.Message), CurrentAppEx.FindString("error"));
			}
		}
	}
}
