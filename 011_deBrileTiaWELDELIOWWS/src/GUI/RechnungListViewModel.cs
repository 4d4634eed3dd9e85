/*
 * Lists invoices and filters them by status, customer, invoice date, due date and paid date. An
 * order ID can also be fixed at construction. Changing any filter sets Items to null, discarding
 * the loaded list. When the list is queried, the set filters are ANDed onto the base condition.
 * The base select adds the customer name and the offer/order number through joins.
 */
using System;
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class RechnungListViewModel : ListViewModelBase<Rechnung, long>
    {
        #region Properties

        /// <summary>
        /// Set only by the constructor; when present, it limits the list to invoices of that order
        /// for the model's whole lifetime.
        /// </summary>
        public Nullable<long> AuftragID
        {
            get;
            private set;
        }

        private Kunde _SelectedKunde = null;

        public Kunde SelectedKunde
        {
            get
            {
                return _SelectedKunde;
            }
            set
            {
                _SelectedKunde = value;
                // The list is discarded before the change is announced, so the old rows, filtered
                // for the previous customer, are no longer offered.
                Items = null;

                RaisePropertyChanged("SelectedKunde");
            }
        }

        private Nullable<RechnungStatus> _SelectedStatus = null;

        public Nullable<RechnungStatus> SelectedStatus
        {
            get
            {
                return _SelectedStatus;
            }
            set
            {
                // Null means no status condition is added to the query.
                _SelectedStatus = value;
                Items = null;
                RaisePropertyChanged("RechnungStatus");
            }
        }

        private DateTimeRange _DatumRange;

        public DateTimeRange DatumRange
        {
            get
            {
                if (_DatumRange == null)
                {
                    _DatumRange = new DateTimeRange();
                    // The handler is attached once, when the range is first created, and then
                    // discards the list on every selection change; the other two ranges follow the
                    // same pattern.
                    _DatumRange.SelectionChanged += (s, e) => { Items = null; };
                }
                return _DatumRange;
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
                    _DueOnFilter.SelectionChanged += (s, e) => { Items = null; };
                }
                return _DueOnFilter;
            }
        }

        private DateTimeRange _PaidOnFilter;

        public DateTimeRange PaidOnFilter
        {
            get
            {
                if (_PaidOnFilter == null)
                {
                    _PaidOnFilter = new DateTimeRange();
                    _PaidOnFilter.SelectionChanged += (s, e) => { Items = null; };
                }
                return _PaidOnFilter;
            }
        }

        #endregion Properties

        #region Command - Kundenauswahl auf/zumachen

        private RelayICommand _SelectKundeCommand;

        public ICommand SelectKundeCommand
        {
            get
            {
                if (_SelectKundeCommand == null)
                {
                    _SelectKundeCommand = new RelayICommand(
                        (p) =>
                        {
                            KundeAuswahl kundeAuswahl = new KundeAuswahl();

                            // Only a confirmed dialog changes the customer; cancelling keeps the
                            // current one.
                            if (kundeAuswahl.ShowDialog() == true)
                            {
                                SelectedKunde = kundeAuswahl.SelectedItem;
                            }

                        });
                }

                return _SelectKundeCommand;
            }
        }

        private RelayICommand _ClearSelectKundeCommand;

        public ICommand ClearSelectKundeCommand
        {
            get
            {
                if (_ClearSelectKundeCommand == null)
                {
                    _ClearSelectKundeCommand = new RelayICommand(
                        (p) =>
                        {
                            // Clearing is enabled only while a customer is selected.
                            return SelectedKunde != null;
                        },
                        (p) =>
                        {
                            SelectedKunde = null;
                        });
                }

                return _ClearSelectKundeCommand;
            }
        }

        #endregion Command - Kundenauswahl auf/zumachen

        #region SQL

        protected override IWhereBuilder GetAdditionalSelectWhere()
        {
            // The base condition comes first and each set filter is ANDed onto it. For example, a
            // selected status and customer 7 give: base AND Status = that status AND KundeID = 7,
            // followed by the three date-range conditions.
            AndWhere additionalWhere = new AndWhere
            {
                base.GetAdditionalSelectWhere()
            };

            if (SelectedStatus != null)
            {
                additionalWhere.Add(FieldValueComparer.FromMappableObject<Rechnung>(
                    nameof(Rechnung.Status), Operator.Equal, SelectedStatus, true));
            }

            if (SelectedKunde != null)
            {
                additionalWhere.Add(FieldValueComparer.FromMappableObject<Rechnung>(
                    nameof(Rechnung.KundeID), Operator.Equal, SelectedKunde.ID, true));
            }

            if (AuftragID != null)
            {
                additionalWhere.Add(FieldValueComparer.FromMappableObject<Rechnung>(
                    nameof(Rechnung.AuftragID), Operator.Equal, AuftragID, true));
            }


            // The three date ranges are added unconditionally; whatever condition they contribute
            // comes from each DateTimeRange's own selection.
            additionalWhere.Add(DatumRange.GetWhereFromMappableObject<Rechnung>(nameof(Rechnung.Datum)));
            additionalWhere.Add(DueOnFilter.GetWhereFromMappableObject<Rechnung>(nameof(Rechnung.FaelligAm)));
            additionalWhere.Add(PaidOnFilter.GetWhereFromMappableObject<Rechnung>(nameof(Rechnung.BezahltAm)));

            return additionalWhere;
        }

        protected override SelectBuilder GetBaseSelectCommand()
        {
            var cmd = base.GetBaseSelectCommand();
            // Joins the customer so each invoice row carries KundeName next to its KundeID.
            cmd.AddKundeSelectAndJoin<Rechnung>(nameof(Rechnung.KundeID), nameof(Rechnung.KundeName), false);
            // Adds the number of the related offer or order to each row through a join on Auftrag.
            cmd.AddAngebotAuftragNummerSelectAndJoin<Auftrag, Rechnung>(nameof(Rechnung.AngebotAuftragNummer), true);
            return cmd;
        }

        #endregion SQL

        public RechnungListViewModel()
        {

        }

        /// <summary>
        /// A null auftragID behaves like the parameterless constructor and adds no order condition.
        /// </summary>
        public RechnungListViewModel(Nullable<long> auftragID)
        {
            AuftragID = auftragID;
        }
    }
}
