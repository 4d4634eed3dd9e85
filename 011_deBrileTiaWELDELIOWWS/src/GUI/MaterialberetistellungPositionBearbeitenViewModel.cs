/*
 * Edits a material provision position, including its optional tool. The maximum quantity comes
 * from the Menge of the calculation linked to the position's order position. Creating a new
 * selection dialog is not supported and throws.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using System;
using System.Collections.Generic;
using de.BrileTia.Metro.Dialogs;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
	class MaterialberetistellungPositionBearbeitenViewModel : MengeUsedPositionBearbeitenViewModel<MaterialbeistellungPosition>
	{
		private RelayICommand _ClearToolCommand;
		/// <summary>
		/// Enabled only while a tool is set. Clears the ID and the name together so the two stay
		/// consistent.
		/// </summary>
		public ICommand ClearToolCommand => this._ClearToolCommand ??= new RelayICommand(p => this.Item.WerkzeugID.HasValue, p =>
		{
			this.Item.WerkzeugID = null;
			this.Item.Werkzeugname = null;
		});

		private RelayICommand _SelectToolCommand;
		public ICommand SelectToolCommand => this._SelectToolCommand ??= new RelayICommand(p =>
		{
			WerkzeugAuswahl wdwWerkzeugAuswahl = new WerkzeugAuswahl();
			// On confirmation, the selected tool's ID and Bezeichnung are copied onto the item. On
			// cancel, the item stays unchanged.
			if (wdwWerkzeugAuswahl.ShowDialog() == true)
			{
				this.Item.WerkzeugID = wdwWerkzeugAuswahl.SelectedItem.ID;
				this.Item.Werkzeugname = wdwWerkzeugAuswahl.SelectedItem.Bezeichnung;
			}
		});

		public MaterialberetistellungPositionBearbeitenViewModel(MaterialbeistellungPosition position, IEnumerable<MaterialbeistellungPosition> allOtherItems)
			: base(position, allOtherItems)
		{ }

		#region Designer/Fjuka-Constructors
		public MaterialberetistellungPositionBearbeitenViewModel()
			: this(null, new List<MaterialbeistellungPosition>())
		{ }
		#endregion

		#region Misc Methods
		/// <summary>
		/// Left-joins calculations to order positions on calculation ID equal to KalkulationID and
		/// filters on the item's AngebotAuftragPositionID, returning that calculation's Menge.
		/// </summary>
		override protected SelectBuilder GetMaxSelectbuilder()
		{
			return new()
			{
				Fields = Field.FromMappableObject<CalculationWithTradeCalculation>(nameof(CalculationWithTradeCalculation.Menge)),
				From = JoinBuilder.FromMappableObject<CalculationWithTradeCalculation, AngebotAuftragPosition>(Join.Left, nameof(CalculationWithTradeCalculation.ID), Operator.Equal, nameof(AngebotAuftragPosition.KalkulationID)),
				Where = FieldValueComparer.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.ID), Operator.Equal, this.Item.AngebotAuftragPositionID, true)
			};
		}

		override protected AuswahlDialog<MaterialbeistellungPosition> GetNewSelectDialog(IEnumerable<MaterialbeistellungPosition> items)
		{
			// This view model offers no selection dialog, so any call throws
			// NotSupportedException.
			throw new NotSupportedException();
		}
		#endregion
	}
}
