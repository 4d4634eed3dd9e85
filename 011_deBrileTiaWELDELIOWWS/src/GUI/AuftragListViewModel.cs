/*
 * Lists orders (Auftrag) and filters them by customer, status, type, order date and due date. Each
 * filter object is created lazily, and any change to it sets Items to null. The base class then
 * builds the query from GetBaseSelectCommand and GetAdditionalSelectWhere. The query left-joins
 * orders to customers and adds the earliest and latest expected delivery dates of each order's
 * positions. The where clause ANDs the active filters onto the base class's condition.
 */
using de.BrileTia.Core.Mapper;
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI.Dialogs;
using System;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class AuftragListViewModel : ListViewModelBase<Auftrag, Int64>
    {
        private MultiSelectEnumFilter<AuftragStatus> _SelectedStatusFilter;
        public MultiSelectEnumFilter<AuftragStatus> SelectedStatusFilter
        {
            get
            {
                if (_SelectedStatusFilter == null)
                    _SelectedStatusFilter = new MultiSelectEnumFilter<AuftragStatus>(() => { Items = null; });
                return _SelectedStatusFilter;
            }
        }

        private RelayICommand _ClearSelectKundeCommand;
        public ICommand ClearSelectKundeCommand
        {
            get
            {
                if (_ClearSelectKundeCommand == null)
                    _ClearSelectKundeCommand = new RelayICommand(p => SelectedKunde != null, p => { SelectedKunde = null; });
                return _ClearSelectKundeCommand;
            }
        }

        private Kunde _SelectedKunde;
        public Kunde SelectedKunde
        {
            get { return _SelectedKunde; }
            // Like SelectedType and the date ranges, this clears Items, so the list reloads for
            // the chosen customer or, when cleared, for all customers.
            set
            {
                _SelectedKunde = value;
                RaisePropertyChanged("SelectedKunde");
                Items = null;
            }
        }

        private RelayICommand _SelectKundeCommand;
        public ICommand SelectKundeCommand
        {
            get
            {
                if (_SelectKundeCommand == null)
                    _SelectKundeCommand = new RelayICommand(p =>
                    {
                        var auswahl = new KundeAuswahl();
                        // Only an explicit true result replaces the customer; false or null from a
                        // cancelled dialog keeps the old selection and the loaded list.
                        if (auswahl.ShowDialog() == true)
                        {
                            SelectedKunde = auswahl.SelectedItem;
                        }
                    });
                return _SelectKundeCommand;
            }
        }

        private DateTimeRange _Datum;
        public DateTimeRange Datum 
        { 
            get
            {
                if (_Datum == null)
                {
                    _Datum = new DateTimeRange();
                    // The handler is attached on the first read only, because the field is filled
                    // exactly once.
                    _Datum.SelectionChanged += DatumRange_SelectionChanged;
                }
                return _Datum;
            }
        }

        private DateTimeRange _DueOnFilter;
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

        private AngebotAuftragType? _SelectedType;
        public AngebotAuftragType? SelectedType
        {
            get { return _SelectedType; }
            set
            {
                _SelectedType = value; RaisePropertyChanged("SelectedType");
                Items = null;
            }
        }

        /// <summary>
        /// The terms combine with AND after the base condition; with no customer and no type, only
        /// the status, Datum and FaelligAm terms are added.
        /// </summary>
        protected override IWhereBuilder GetAdditionalSelectWhere()
        {
            var andWhere = new AndWhere();
            andWhere.Add(base.GetAdditionalSelectWhere());

            if (SelectedKunde != null)
                andWhere.Add(FieldValueComparer.FromMappableObject<Kunde>("ID", Operator.Equal, SelectedKunde.ID, true));

            andWhere.Add(SelectedStatusFilter.GetWhereFilter<Auftrag>());

            if (SelectedType.HasValue)
                andWhere.Add(FieldValueComparer.FromMappableObject<Auftrag>("Type", Operator.Equal, SelectedType, true));

            andWhere.Add(Datum.GetWhereFromMappableObject<Auftrag>("Datum"));
            andWhere.Add(DueOnFilter.GetWhereFromMappableObject<Auftrag>("FaelligAm"));

            return andWhere;
        }

        protected override SelectBuilder GetBaseSelectCommand()
        {
            var selectBuilder = new SelectBuilder();
            // The columns are every Auftrag column, the customer's name as KundeName, and two
            // correlated subqueries over this order's positions.
            selectBuilder.Fields = new FieldCollection()
            {
                TableName.FromMappableObject<Auftrag>(),
                Field.FromMappableObject<Kunde, Auftrag>("Name", "KundeName"),
                new SubqueryField()
                {
                    Select = new SelectBuilder()
                    {
                        Fields = Min.FromMappableObject<AngebotAuftragPosition>("ExcpectedDateOfDelivery"),
                        From = TableName.FromMappableObject<AngebotAuftragPosition>(),
                        Where = FieldComparer.FromMappableRelation<Auftrag, AngebotAuftragPosition>()
                    },
                    Alias = MappableObject.GetFieldByPropertyName<Auftrag>(nameof(Auftrag.FirstDeliveryExpectedOn), throwException: false)
                },
                new SubqueryField()
                {
                    Select = new SelectBuilder()
                    {
                        Fields = Max.FromMappableObject<AngebotAuftragPosition>("ExcpectedDateOfDelivery"),
                        From = TableName.FromMappableObject<AngebotAuftragPosition>(),
                        Where = FieldComparer.FromMappableRelation<Auftrag, AngebotAuftragPosition>()
                    },
                    Alias = MappableObject.GetFieldByPropertyName<Auftrag>(nameof(Auftrag.LastDeliveryExpectedOn), throwException: false)
                },
            };

            // Orders without a matching customer still appear once, and their KundeName column is
            // NULL.
            selectBuilder.From = new JoinBuilder()
            {
                Left = TableName.FromMappableObject<Auftrag>(),
                Join = Join.Left,
                Right = TableName.FromMappableObject<Kunde>(),
                On = FieldComparer.FromMappableObject<Auftrag, Kunde>("KundeID", Operator.Equal, "ID")
            };


            selectBuilder.AddPositionCountSelect<Auftrag, AngebotAuftragPosition>();

            return selectBuilder;
        }

        /// <summary>
        /// Used by both Datum and DueOnFilter; any change to either range only clears Items.
        /// </summary>
        private void DatumRange_SelectionChanged(object sender, DateTimeRange e)
        {
            Items = null;
        }

    }
}
