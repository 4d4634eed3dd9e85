/*
 * Lists incoming invoices with optional filters for supplier, order and invoice type, each of
 * which can be preset by a constructor, chosen through a selection-dialog command, or cleared.
 * Setting any filter raises its change notification and sets Items to null, discarding rows
 * selected under the previous filter. GetBaseSelectCommand selects the invoice columns with the
 * supplier's name and the cost centre's label, and GetAdditionalSelectWhere adds one equality test
 * for each filter that is set.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using System.Windows.Input;
using CoreObjects = de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    internal class EingangsRechnungListViewModel : ListViewModelBase<CoreObjects.EingangsRechnung, long>
    {
        private BestellungBase _BestellungFilter;
        private RelayICommand _ClearBestellungFilterCommand;
        private RelayICommand _ClearLieferantFilterCommand;
        private LieferantBase _LieferantFilter;
        private SelectCommand<Bestellung, BestellungAuswahl> _SelectBestellungFilterCommand;
        private SelectCommand<Lieferant, LieferantAuswahl> _SelectLieferantFilterCommand;
        private RechnungTyp? _TypeFilter;

        /// <summary>
        /// Starts with the supplier filter already set, so only that supplier's invoices are
        /// selected; the next constructor does the same for an order.
        /// </summary>
        public EingangsRechnungListViewModel(LieferantBase lieferant)
        {
            LieferantFilter = lieferant;
        }

        public EingangsRechnungListViewModel(BestellungBase bestellung)
        {
            BestellungFilter = bestellung;
        }

        public EingangsRechnungListViewModel()
        {
        }

        public BestellungBase BestellungFilter
        {
            get { return _BestellungFilter; }
            set
            {
                _BestellungFilter = value;
                RaisePropertyChanged(nameof(BestellungFilter));
                // Items is set to null on every assignment, even when the same value is assigned
                // again.
                Items = null;
            }
        }

        public ICommand ClearBestellungFilterCommand
        {
            get
            {
                if (_ClearBestellungFilterCommand == null)
                {
                    _ClearBestellungFilterCommand = new RelayICommand(p =>
                    {
                        // Enabled only while an order filter is set; clearing goes through the
                        // setter, so the notification and the Items reset happen as well.
                        return BestellungFilter != null;
                    }, p =>
                    {
                        BestellungFilter = null;
                    });
                }
                return _ClearBestellungFilterCommand;
            }
        }

        public ICommand ClearLieferantFilterCommand
        {
            get
            {
                if (_ClearLieferantFilterCommand == null)
                {
                    _ClearLieferantFilterCommand = new RelayICommand(p =>
                    {
                        return LieferantFilter != null;
                    }, p =>
                    {
                        LieferantFilter = null;
                    });
                }
                return _ClearLieferantFilterCommand;
            }
        }

        public LieferantBase LieferantFilter
        {
            get { return _LieferantFilter; }
            set
            {
                _LieferantFilter = value;
                RaisePropertyChanged(nameof(LieferantFilter));
                Items = null;
            }
        }

        public ICommand SelectBestellungFilterCommand
        {
            get
            {
                if (_SelectBestellungFilterCommand == null)
                {
                    // The callback receives the order chosen in the BestellungAuswahl dialog and
                    // assigns it through the setter.
                    _SelectBestellungFilterCommand = new SelectCommand<Bestellung, BestellungAuswahl>(b =>
                    {
                        BestellungFilter = b;
                    });
                }
                return _SelectBestellungFilterCommand;
            }
        }

        public ICommand SelectLieferantFilterCommand
        {
            get
            {
                if (_SelectLieferantFilterCommand == null)
                {
                    _SelectLieferantFilterCommand = new SelectCommand<Lieferant, LieferantAuswahl>(l =>
                    {
                        LieferantFilter = l;
                    });
                }
                return _SelectLieferantFilterCommand;
            }
        }

        public RechnungTyp? TypeFilter
        {
            get { return _TypeFilter; }
            set
            {
                _TypeFilter = value;
                RaisePropertyChanged(nameof(TypeFilter));
                Items = null;
            }
        }

        protected override IWhereBuilder GetAdditionalSelectWhere()
        {
            // The base condition always stays, and each filter that is set is ANDed to it. For
            // example, supplier 5 plus an order filter gives base AND LieferantID = 5 AND
            // BestellungID = the order's ID. With no filter set, only the base condition remains.
            var awhere = new AndWhere(base.GetAdditionalSelectWhere());
            if (LieferantFilter != null)
            {
                awhere.Add(FieldValueComparer.FromMappableObject<CoreObjects.EingangsRechnung>(nameof(CoreObjects.EingangsRechnung.LieferantID), Operator.Equal, LieferantFilter.ID));
            }
            if (BestellungFilter != null)
            {
                awhere.Add(FieldValueComparer.FromMappableObject<CoreObjects.EingangsRechnung>(nameof(CoreObjects.EingangsRechnung.BestellungID), Operator.Equal, BestellungFilter.ID));
            }
            if (TypeFilter != null)
            {
                awhere.Add(FieldValueComparer.FromMappableObject<CoreObjects.EingangsRechnung>(nameof(CoreObjects.EingangsRechnung.Type), Operator.Equal, TypeFilter));
            }
            return awhere;
        }

        protected override SelectBuilder GetBaseSelectCommand()
        {
            // Left joins keep invoices with no supplier, order or cost centre in the list, with
            // LieferantName or KostenstelleName then null; the supplier's Name and the cost
            // centre's Bezeichnung are mapped onto those two invoice properties.
            return new SelectBuilder
            {
                Fields = new FieldCollection
                {
                    TableName.FromMappableObject<CoreObjects.EingangsRechnung>(),
                    Field.FromMappableObject<Lieferant, CoreObjects.EingangsRechnung>(nameof(Lieferant.Name), nameof(CoreObjects.EingangsRechnung.LieferantName)),
                    Field.FromMappableObject<Kostenstelle, CoreObjects.EingangsRechnung>(nameof(Kostenstelle.Bezeichnung), nameof(CoreObjects.EingangsRechnung.KostenstelleName)),
                },
                From = new JoinBuilder()
                {
                    Left = new JoinBuilder()
                    {
                        Left = JoinBuilder.FromMappableRelation<CoreObjects.EingangsRechnung, Lieferant>(Join.Left),
                        Join = Join.Left,
                        Right = TableName.FromMappableObject<Bestellung>(),
                        On = FieldComparer.FromMappableRelation<CoreObjects.EingangsRechnung, Bestellung>(),
                    },
                    Join = Join.Left,
                    Right = TableName.FromMappableObject<Kostenstelle>(),
                    On = FieldComparer.FromMappableRelation<Kostenstelle, CoreObjects.EingangsRechnung>(),
                },
            };
        }
    }
}
