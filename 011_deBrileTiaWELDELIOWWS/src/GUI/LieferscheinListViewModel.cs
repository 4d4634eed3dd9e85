using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
	/// <summary>
	/// Lists delivery notes, filtered by date range, customer, optional order and status.
	/// </summary>
	internal class LieferscheinListViewModel : ListViewModelBase<Lieferschein, long>
	{
		#region Felder
		private RelayICommand _ClearKundeKommand;
		private DateTimeRange _DatumRange;
		private Kunde _Kunde;
		private MultiSelectEnumFilter<LieferscheinStatus> _SelectedStatusFilter;
		private RelayICommand _SelectKundeCommand;
		#endregion

		#region Konstruktoren
		public LieferscheinListViewModel()
			: this(null)
		{
		}

		/// <summary>
		/// A null order number lists delivery notes of all orders.
		/// </summary>
		public LieferscheinListViewModel(long? auftragnummer)
		{
			Auftragnummer = auftragnummer;
		}
		#endregion

		#region Eigenschaften
		public long? Auftragnummer
		{
			get;
			private set;
		}
		public ICommand ClearKundeKommand
		{
			get
			{
				if (this._ClearKundeKommand == null)
				{
					// Only executable while a customer is set.
					this._ClearKundeKommand = new RelayICommand(p => Kunde != null, _ => Kunde = null);
				}
				return this._ClearKundeKommand;
			}
		}

		public DateTimeRange DatumRange
		{
			get
			{
				if (this._DatumRange == null)
				{
					this._DatumRange = new DateTimeRange();
					// Every filter change sets Items to null so rows loaded under the old filter
					// are dropped.
					_DatumRange.SelectionChanged += (s, e) => Items = null;
				}
				return this._DatumRange;
			}
		}

		public Kunde Kunde
		{
			get { return this._Kunde; }
			set
			{
				this._Kunde = value;
				Items = null;
				RaisePropertyChanged(nameof(Kunde));
			}
		}

		public MultiSelectEnumFilter<LieferscheinStatus> SelectedStatusFilter
		{
			get
			{
				if (this._SelectedStatusFilter == null)
				{
					this._SelectedStatusFilter = new MultiSelectEnumFilter<LieferscheinStatus>(() => Items = null);
				}
				return this._SelectedStatusFilter;
			}
		}

		public ICommand SelectKundeCommand
		{
			get
			{
				if (this._SelectKundeCommand == null)
				{
					this._SelectKundeCommand = new RelayICommand(p => {
						var auswahl = new KundeAuswahl();
						// The customer changes only when the selection dialog is confirmed.
						// Cancelling keeps the current filter.
						if (auswahl.ShowDialog() == true)
							this.Kunde = auswahl.SelectedItem;
					});
				}
				return this._SelectKundeCommand;
			}
		}

		/// <summary>
		/// The base conditions, date range and status filter always apply. The customer and order
		/// conditions are added only when set.
		/// </summary>
		protected override IWhereBuilder GetAdditionalSelectWhere()
		{
			var retValue = new AndWhere
			{
				base.GetAdditionalSelectWhere(),
				this.DatumRange.GetWhereFromMappableObject<Lieferschein>(nameof(Lieferschein.Datum))
			};

			if (this.Kunde != null)
			{
				retValue.Add(FieldValueComparer.FromMappableObject<Kunde>(nameof(Kunde.ID), Operator.Equal, this.Kunde.ID, true));
			}

			if (this.Auftragnummer != null)
			{
				// The order number is compared with the delivery note's AuftragID column.
				retValue.Add(FieldValueComparer.FromMappableObject<Lieferschein>(nameof(Lieferschein.AuftragID), Operator.Equal, this.Auftragnummer, true));
			}

			retValue.Add(this.SelectedStatusFilter.GetWhereFilter<Lieferschein>());

			return retValue;
		}

		protected override SelectBuilder GetBaseSelectCommand()
		{
			var cmd = new SelectBuilder
			{
				Fields = TableName.FromMappableObject<Lieferschein>(),
				From = TableName.FromMappableObject<Lieferschein>(),
			};
			// These joins add customer name, shipping method description and order number to each
			// row.
			cmd.AddKundeSelectAndJoin<Lieferschein>(nameof(Lieferschein.KundeID), nameof(Lieferschein.KundeName), true);
			cmd.AddVersandartenSelectAndJoin<Lieferschein>(nameof(Lieferschein.VersandartID), nameof(Lieferschein.VersandartBezeichnung), true);
			cmd.AddAngebotAuftragNummerSelectAndJoin<Auftrag, Lieferschein>(nameof(Lieferschein.AngebotAuftragNummer), true);
			return cmd;
		}

		#endregion
	}
}
