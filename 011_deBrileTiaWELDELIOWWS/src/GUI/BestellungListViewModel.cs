/*
 * Lists orders with their supplier name and the number of the related Auftrag. The list is
 * filtered by search text, supplier, a set of statuses and a date range, and optionally by a
 * single Auftrag or a fixed set of order IDs. Each filter change resets Items to null.
 * GetBaseSelectCommand supplies the query with its joins, and GetAdditionalSelectWhere combines
 * all active filters into its condition.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI.Stammdaten;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro;
using de.BrileTia.UI;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    internal class BestellungListViewModel : ListViewModelBase<Bestellung, long>
    {

        public BestellungListViewModel() : this(null, null)
        {
        }
        /// <summary>
        /// Both restrictions are fixed for the instance's lifetime, and null for either means that
        /// restriction is not applied. The parameterless constructor passes null for both.
        /// </summary>
        public BestellungListViewModel(long? auftragID, List<long> whiteList)
        {
            AuftragID = auftragID;
            BestellungenWhiteList = whiteList;
        }

        private readonly long? AuftragID;
        private readonly List<long> BestellungenWhiteList;

        private DateTimeRange _Datum;
        public DateTimeRange Datum
        {
            get
            {
                // Created lazily so the SelectionChanged handler is attached only once, on first
                // access.
                if (_Datum == null)
                {
                    _Datum = new DateTimeRange();
                    _Datum.SelectionChanged += DatumRange_SelectionChanged;
                }
                return _Datum;
            }
        }

        private MultiSelectEnumFilter<BestellungStatus> _SelectedStatusFilter;
        public MultiSelectEnumFilter<BestellungStatus> SelectedStatusFilter
        {
            get
            {
                if (_SelectedStatusFilter == null)
                {
                    // The callback resets Items whenever the status selection changes.
                    _SelectedStatusFilter = new MultiSelectEnumFilter<BestellungStatus>(() => Items = null);
                }
                return _SelectedStatusFilter;
            }
        }

        private RelayICommand _SelectLieferantCommand;
        public System.Windows.Input.ICommand SelectLieferantCommand
        {
            get
            {
                if (_SelectLieferantCommand == null)
                {
                    _SelectLieferantCommand = new RelayICommand((p) =>
                    {
                        var auswahl = new LieferantAuswahl();
                        var res = auswahl.ShowDialog();
                        if (res == true)
                            SelectedLieferant = auswahl.SelectedItem;
                    });
                }
                return _SelectLieferantCommand;
            }
        }

        private RelayICommand _ClearSelectLieferantCommand;
        public System.Windows.Input.ICommand ClearSelectLieferantCommand
        {
            get
            {
                if (_ClearSelectLieferantCommand == null)
                {
                    // Enabled only while a supplier is selected.
                    _ClearSelectLieferantCommand = new RelayICommand((p) => SelectedLieferant != null, (p) =>
                    {
                        SelectedLieferant = null;
                    });
                }
                return _ClearSelectLieferantCommand;
            }
        }

        private Lieferant _SelectedLieferant;
        public Lieferant SelectedLieferant
        {
            get { return _SelectedLieferant; }
            set
            {
                _SelectedLieferant = value;
                // Items is reset before the change is raised, so the list filtered by the previous
                // supplier is dropped.
                Items = null;
                RaisePropertyChanged(nameof(SelectedLieferant));
            }
        }


        private void DatumRange_SelectionChanged(object sender, DateTimeRange e)
        {
            Items = null;
        }

        protected override IWhereBuilder GetAdditionalSelectWhere()
        {
            // The base condition and the two Auftrag number matches are ORed. With search text
            // "A1", a row passes if the base filter matches or either Auftrag number matches "A1".
            // Without search text, only the base condition remains in this group.
            var angebotAuftragNr = new OrWhere(base.GetAdditionalSelectWhere());
            if (!string.IsNullOrEmpty(SearchText))
            {
                angebotAuftragNr.Add(LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<Auftrag>(nameof(Auftrag.AngebotAuftragNummer), SearchText));
                angebotAuftragNr.Add(LikeWhereFrontBackWhitespaceBuilder.FromMappableObject<Auftrag>(nameof(Auftrag.AnfrageNummer), SearchText));
            }
            // Every further restriction is ANDed onto the OR group. Supplier, Auftrag and
            // whitelist conditions are skipped when their input is null, while the status and date
            // filters are always added and build their own conditions.
            var result = new AndWhere(angebotAuftragNr);
            if (SelectedLieferant != null)
            {
                // Compares the ID column of the supplier table reached through the join in
                // GetBaseSelectCommand with the chosen supplier's ID.
                result.Add(FieldValueComparer.FromMappableObject<Lieferant>(nameof(SelectedLieferant.ID), Operator.Equal, SelectedLieferant.ID));
            }
            result.Add(SelectedStatusFilter.GetWhereFilter<Objects.Bestellung>());
            if (AuftragID.HasValue)
            {
                result.Add(FieldValueComparer.FromMappableObject<Objects.Bestellung>(nameof(Objects.Bestellung.AuftragID), Operator.Equal, AuftragID));
            }
            if (BestellungenWhiteList != null)
            {
                result.Add(InBuilder<long>.CreateFromMappableObject<Objects.Bestellung>(nameof(Objects.Bestellung.ID), BestellungenWhiteList));
            }
            result.Add(Datum.GetWhereFromMappableObject<Objects.Bestellung>(nameof(Objects.Bestellung.Datum)));
            return result;
        }
        protected override SelectBuilder GetBaseSelectCommand()
        {
            var result = new SelectBuilder();
            // Selects every column of the order table plus the supplier's Name, aliased as
            // LieferantName, through the order-to-supplier relation. The Auftrag join adds
            // AngebotAuftragNummer, whose table the search filter refers to.
            result.Fields = new FieldCollection()
            {
                TableName.FromMappableObject<Objects.Bestellung>(),
                Field.FromMappableObject<Lieferant, Objects.Bestellung>(nameof(Lieferant.Name),"LieferantName"),
            };
            result.From = JoinBuilder.FromMappableRelation<Objects.Bestellung, Lieferant>();
            result.AddAngebotAuftragNummerSelectAndJoin<Auftrag, Objects.Bestellung>("AngebotAuftragNummer", true);
            return result;
        }

    }
}
