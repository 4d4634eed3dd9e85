/*
 * List view model for material provisions, either for all orders or limited to the single order
 * given in the constructor. Changing the supplier, status or date range filter sets Items to null.
 * GetAdditionalSelectWhere combines the search text and every filter that is set into one AND
 * condition. GetBaseSelectCommand joins in the supplier name and order number, which the search
 * text is matched against.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;
using System.Windows;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
	class MaterialbeistellungListViewModel : ListViewModelBase<Materialbeistellung, long>
	{
		/// <summary>
		/// Here default is null for long?, so this list has no order filter.
		/// </summary>
		public MaterialbeistellungListViewModel() : this(default) { }

		public MaterialbeistellungListViewModel(long? auftragID)
		{
			AuftragID = auftragID;
		}

		/// <summary>
		/// Set only in the constructor, so the order filter stays fixed for the life of the
		/// instance.
		/// </summary>
		public long? AuftragID { get; }

		DateTimeRange _Datum;
		public DateTimeRange Datum
		{
			get
			{
				// Created on first read, with the handler attached only once, so each later date
				// selection change clears the items.
				if (_Datum == null)
				{
					_Datum = new DateTimeRange();
					_Datum.SelectionChanged += Datum_SelectionChanged;
				}

				return _Datum;
			}
		}

		private void Datum_SelectionChanged(object sender, DateTimeRange e)
		{
			Items = null;
		}

		Lieferant _SelectedLieferant;
		public Lieferant SelectedLieferant
		{
			get { return _SelectedLieferant; }
			set { _SelectedLieferant = value; RaisePropertyChanged(nameof(SelectedLieferant)); Items = null; }
		}

		RelayICommand _ClearSelectedLieferantCommand;
		public ICommand ClearSelectedLieferantCommand
		{
			get
			{
				if (_ClearSelectedLieferantCommand == null)
					_ClearSelectedLieferantCommand = new RelayICommand(p => SelectedLieferant != null, p => { SelectedLieferant = null; });
				return _ClearSelectedLieferantCommand;
			}
		}

		RelayICommand _SelectLieferantCommand;
		public ICommand SelectLieferantCommand
		{
			get
			{
				if (_SelectLieferantCommand == null)
					_SelectLieferantCommand = new RelayICommand(p =>
					{
						LieferantAuswahl lieferantAuswahl = new LieferantAuswahl();
						// Cancelling the dialog keeps the current supplier filter.
						if (lieferantAuswahl.ShowDialog() == true)
							SelectedLieferant = lieferantAuswahl.SelectedItem;
					});
				return _SelectLieferantCommand;
			}
		}

		MaterialbeistellungStatus? _Status;
		public MaterialbeistellungStatus? Status
		{
			get { return _Status; }
			// Like supplier and date, changing the status clears the items.
			set { _Status = value; RaisePropertyChanged(nameof(Status)); Items = null; }
		}

		protected override IWhereBuilder GetAdditionalSelectWhere()
		{
			AndWhere andWhere = new AndWhere();

			// Empty search text adds no condition; otherwise either the supplier name or the order
			// number may match, and both come from the joins in GetBaseSelectCommand.
			if (!string.IsNullOrEmpty(SearchText))
			{
				OrWhere orWhere = new OrWhere()
				{
					LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<Lieferant>("Name", SearchText),
					LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<Auftrag>(nameof(Auftrag.AngebotAuftragNummer), SearchText)
				};
				andWhere.Add(orWhere);
			}

			if (AuftragID != null)
				andWhere.Add(FieldValueComparer.FromMappableObject<Materialbeistellung>(nameof(Materialbeistellung.AuftragID), Operator.Equal, AuftragID));

			if (Status != null)
				andWhere.Add(FieldValueComparer.FromMappableObject<Materialbeistellung>(nameof(Materialbeistellung.Status), Operator.Equal, Status));

			if (SelectedLieferant != null)
				andWhere.Add(FieldValueComparer.FromMappableObject<Materialbeistellung>(nameof(Materialbeistellung.LieferantID), Operator.Equal, SelectedLieferant.ID));

			// The date condition is added in every case, unlike the other filters, which are added
			// only when set.
			andWhere.Add(Datum.GetWhereFromMappableObject<Materialbeistellung>(nameof(Materialbeistellung.Datum)));

			return andWhere;
		}

		protected override SelectBuilder GetBaseSelectCommand()
		{
			SelectBuilder command = base.GetBaseSelectCommand();
			// These joins supply the supplier name and order number that the search condition
			// filters on.
			command.AddLieferantSelectAndJoin<Materialbeistellung>(nameof(Materialbeistellung.LieferantID), nameof(Materialbeistellung.LieferantName), true);
			command.AddAngebotAuftragNummerSelectAndJoin<Auftrag, Materialbeistellung>(nameof(Auftrag.AngebotAuftragNummer), true);
			return command;
		}
	}
}
