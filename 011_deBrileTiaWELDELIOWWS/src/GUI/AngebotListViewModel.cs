/*
 * Lists offers (Angebot) with a set of filters: customer, type, status, entry dates, request dates
 * and due dates. Each filter object is created on first access, and each filter change sets Items
 * to null. The base class then calls GetBaseSelectCommand and GetAdditionalSelectWhere. The first
 * builds the SQL query: offers left-joined to their customer, plus a count subquery. The second
 * ANDs the current filter values onto the base class's condition.
 */
using de.BrileTia.Core.Mapper;
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI.Dialogs;
using System.Linq;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
	class AngebotListViewModel : ListViewModelBase<Angebot, long>
	{
		private DateTimeRange _AnfageDatumRange;
		private RelayICommand _ClearSelectKundeCommand;
		private DateTimeRange _DueOnFilter;
		private DateTimeRange _ErfassungsDatumRange;
		private Kunde _SelectedKunde;
		private MultiSelectEnumFilter<AngebotStatus> _SelectedStatusFilter;
		private AngebotAuftragType? _SelectedType;
		private RelayICommand _SelectKundeCommand;

		/// <summary>
		/// Each date range is created on first read and hooked to DatumRange_SelectionChanged only
		/// then, so the handler is attached exactly once per range.
		/// </summary>
		public DateTimeRange AnfageDatumRange
		{
			get
			{
				if (_AnfageDatumRange == null)
				{
					_AnfageDatumRange = new DateTimeRange();
					_AnfageDatumRange.SelectionChanged += DatumRange_SelectionChanged;
				}
				return _AnfageDatumRange;
			}
		}

		public ICommand ClearSelectKundeCommand
		{
			get
			{
				if (_ClearSelectKundeCommand == null)
					_ClearSelectKundeCommand = new RelayICommand(p => SelectedKunde != null, p => { SelectedKunde = null; });
				return _ClearSelectKundeCommand;
			}
		}

		public DateTimeRange DueOnFilter
		{
			get
			{
				if (_DueOnFilter == null)
				{
					_DueOnFilter = new DateTimeRange();
					_DueOnFilter.SelectionChanged += DatumRange_SelectionChanged;
				}
				return _DueOnFilter;
			}
		}

		public DateTimeRange ErfassungsDatumRange
		{
			get
			{
				if (_ErfassungsDatumRange == null)
				{
					_ErfassungsDatumRange = new DateTimeRange();
					_ErfassungsDatumRange.SelectionChanged += DatumRange_SelectionChanged;
				}
				return _ErfassungsDatumRange;
			}
		}

		public Kunde SelectedKunde
		{
			get { return _SelectedKunde; }
			set
			{
				_SelectedKunde = value;
				Items = null;
				RaisePropertyChanged("SelectedKunde");
			}
		}

		public MultiSelectEnumFilter<AngebotStatus> SelectedStatusFilter
		{
			get
			{
				if (_SelectedStatusFilter == null)
					_SelectedStatusFilter = new MultiSelectEnumFilter<AngebotStatus>(() => { Items = null; });
				return _SelectedStatusFilter;
			}
		}

		public AngebotAuftragType? SelectedType
		{
			get { return _SelectedType; }
			set
			{
				_SelectedType = value; RaisePropertyChanged("SelectedType");
				Items = null;
			}
		}

		public ICommand SelectKundeCommand
		{
			get
			{
				if (_SelectKundeCommand == null)
					_SelectKundeCommand = new RelayICommand(p =>
					{
						var auswahl = new KundeAuswahl();
						// ShowDialog returns a nullable bool, so a cancelled or closed dialog
						// (false or null) leaves the current customer unchanged.
						if (auswahl.ShowDialog() == true)
						{
							SelectedKunde = auswahl.SelectedItem;
						}
					});
				return _SelectKundeCommand;
			}
		}

		protected override IWhereBuilder GetAdditionalSelectWhere()
		{
			// The base condition comes first and each active filter adds one term; for example,
			// customer ID 42 with a type chosen gives base AND KundeID = 42 AND Type = that type,
			// followed by the status and date terms.
			var andWhere = new AndWhere();
			andWhere.Add(base.GetAdditionalSelectWhere());

			if (SelectedKunde != null)
				andWhere.Add(FieldValueComparer.FromMappableObject<Angebot>("KundeID", Operator.Equal, SelectedKunde.ID, true));

			if (SelectedType.HasValue)
				andWhere.Add(FieldValueComparer.FromMappableObject<Angebot>("Type", Operator.Equal, SelectedType, true));

			// The status filter and the three date ranges are added on every call without a check,
			// so their builders decide what they contribute when nothing is selected.
			andWhere.Add(SelectedStatusFilter.GetWhereFilter<Angebot>());
			andWhere.Add(AnfageDatumRange.GetWhereFromMappableObject<Angebot>("AnfrageDatum"));
			andWhere.Add(ErfassungsDatumRange.GetWhereFromMappableObject<Angebot>("ErfassungsDatum"));
			andWhere.Add(DueOnFilter.GetWhereFromMappableObject<Angebot>("FaelligAm"));
			return andWhere;
		}

		protected override SelectBuilder GetBaseSelectCommand()
		{
			var selectBuilder = new SelectBuilder();
			// The selected columns are every Angebot column, the customer's name as KundenName,
			// and a correlated count of supplier requests across this offer's positions, stored in
			// the column mapped to LieferantenAnfragenAnzahl.
			selectBuilder.Fields = new FieldCollection()
			{
				TableName.FromMappableObject<Angebot>(),
				Field.FromMappableObject<Kunde, Angebot>("Name", "KundenName"),
				new SubqueryField()
				{
					Alias = MappableObject.GetFieldByPropertyName<Angebot>(nameof(Angebot.LieferantenAnfragenAnzahl), throwException: false),
					Select = new SelectBuilder()
					{
						Fields = Count.All,
						From = JoinBuilder.FromMappableRelation<AngebotAuftragPosition, Lieferantenanfrage>(Join.Inner),
						Where = FieldComparer.FromMappableRelation<AngebotAuftragPosition, Angebot>()
					}
				}
			};

			// With a LEFT join, as in the order list, every offer appears once, with or without a
			// customer.
			selectBuilder.From = new JoinBuilder()
			{
				Left = TableName.FromMappableObject<Angebot>(),
				Join = Join.Left,
				Right = TableName.FromMappableObject<Kunde>(),
				On = FieldComparer.FromMappableObject<Angebot, Kunde>("KundeID", Operator.Equal, "ID")
			};


			selectBuilder.AddPositionCountSelect<Angebot, AngebotAuftragPosition>();

			return selectBuilder;
		}

		/// <summary>
		/// Shared by all three date ranges; clearing Items is the only effect of a range change.
		/// </summary>
		private void DatumRange_SelectionChanged(object sender, DateTimeRange e)
		{
			Items = null;
		}
	}
}
