/*
 * Lists order positions together with their order date, order status and delivered quantity, and
 * totals their prices. The list can be filtered by order, position status, order status, delivery
 * and order date ranges, and full delivery. Each filter change sets Items to null. The overrides
 * supply the select fields, the where conditions and the default order to the ListViewModelBase
 * base class. OnLoaded then links child positions to their parents and puts the net and gross sums
 * into SumResults.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;

namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.ViewModel {
    internal class AuftragsBestandViewModel : ListViewModelBase<AuftragsBestandItem, long>, IHaveCalculationSum {
        private RelayICommand _ClearAuftragCommand;
        private Objects.Auftrag _FilterAuftrag;
        private DateTimeRange _FilterAuftragDatum;
        private AuftragStatus? _FilterAuftragStatus;
        private DateTimeRange _FilterLieferdatum;
        private AuftragPositonStatus? _FilterStatus;
        private bool? _FilterVollstaendingGeliefert;
        private SelectCommand<Objects.Auftrag, AuftragAuswahl> _SelectAuftragCommand;
        private CalculationSumResultViewModel _SumResults;

        public ICommand ClearAuftragCommand {
            get {
                // Enabled only while an order filter is set; clearing it also drops Items through
                // the setter.
                if (_ClearAuftragCommand == null) _ClearAuftragCommand = new RelayICommand(p => FilterAuftrag != null, p => FilterAuftrag = null);
                return _ClearAuftragCommand;
            }
        }

        public Objects.Auftrag FilterAuftrag {
            get { return _FilterAuftrag; }
            set {
                _FilterAuftrag = value;
                RaisePropertyChanged(nameof(FilterAuftrag));
                // Setting Items to null discards the results that were loaded under the previous
                // filter.
                Items = null;
            }
        }

        public DateTimeRange FilterAuftragDatum {
            get {
                if (_FilterAuftragDatum == null) {
                    _FilterAuftragDatum = new DateTimeRange();
                    // Subscribed once, when the range is created on first access; selection
                    // changes then clear Items just as the other filters do.
                    _FilterAuftragDatum.SelectionChanged += DateFilterSelectionChanged;
                }
                return _FilterAuftragDatum;
            }
        }

        public AuftragStatus? FilterAuftragStatus {
            get { return _FilterAuftragStatus; }
            set {
                _FilterAuftragStatus = value;
                RaisePropertyChanged(nameof(FilterAuftragStatus));
                Items = null;
            }
        }

        public DateTimeRange FilterLieferdatum {
            get {
                if (_FilterLieferdatum == null) {
                    _FilterLieferdatum = new DateTimeRange();
                    _FilterLieferdatum.SelectionChanged += DateFilterSelectionChanged;
                }
                return _FilterLieferdatum;
            }
        }

        public AuftragPositonStatus? FilterStatus {
            get { return _FilterStatus; }
            set {
                _FilterStatus = value;
                RaisePropertyChanged(nameof(FilterStatus));
                Items = null;
            }
        }

        public bool? FilterVollstaendingGeliefert {
            get { return _FilterVollstaendingGeliefert; }
            set {
                _FilterVollstaendingGeliefert = value;
                RaisePropertyChanged(nameof(FilterVollstaendingGeliefert));
                Items = null;
            }
        }

        public ICommand SelectAuftragCommand {
            get {
                // The chosen order becomes the filter through the FilterAuftrag setter.
                if (_SelectAuftragCommand == null) _SelectAuftragCommand = new SelectCommand<Objects.Auftrag, AuftragAuswahl>(a => { FilterAuftrag = a; });
                return _SelectAuftragCommand;
            }
        }

        public CalculationSumResultViewModel SumResults {
            get { return _SumResults; }
            // Set only by OnLoaded, so it stays null until the first load finishes.
            private set {
                _SumResults = value;
                RaisePropertyChanged(nameof(SumResults));
            }
        }

        ICalculationSumResultViewModel IHaveCalculationSum.SumResults { get { return SumResults; } }
        protected override IWhereBuilder GetAdditionalSelectWhere() {
            // All conditions are joined with AND: an AuftragID null test, the base conditions, and
            // the delivery date and order date ranges. Both range builders are added on every
            // call.
            var a = new AndWhere {
                IsNull.FromMappableObject<AuftragsBestandItem>(nameof(AuftragsBestandItem.AuftragID), true, true),
                base.GetAdditionalSelectWhere(),
                FilterLieferdatum.GetWhereFromMappableObject<AuftragsBestandItem>(nameof(AuftragsBestandItem.ExcpectedDateOfDelivery)),
                FilterAuftragDatum.GetWhereFromMappableObject<Objects.Auftrag>(nameof(Objects.Auftrag.Datum))
            };

            // Each optional filter adds a condition only when it is set; null leaves that column
            // unrestricted. The order filter compares by the order's ID.
            if (FilterAuftrag != null)
                a.Add(FieldValueComparer.FromMappableObject<AuftragsBestandItem>(nameof(AuftragsBestandItem.AuftragID), Operator.Equal, FilterAuftrag.ID));
            if (FilterStatus != null)
                a.Add(FieldValueComparer.FromMappableObject<AuftragsBestandItem>(nameof(AuftragsBestandItem.Produktionsstatus), Operator.Equal, FilterStatus.Value));
            // Order status is compared on the Auftrag Status field, not on the position's own
            // Produktionsstatus.
            if (FilterAuftragStatus != null)
                a.Add(FieldValueComparer.FromMappableObject<Objects.Auftrag>(nameof(Objects.Auftrag.Status), Operator.Equal, FilterAuftragStatus.Value));
            return a;
        }

        protected override SelectBuilder GetBaseSelectCommand() {
            var s = base.GetBaseSelectCommand();

            // The base fields are kept and extended by the order status and order date, both
            // aliased to the item properties. A correlated subquery sums
            // LieferscheinPosition.Menge over delivery note positions whose
            // AngebotAuftragPositionID is this position; for example, deliveries of 3 and 5 give
            // GelieferteMenge 8.
            s.Fields = new FieldCollection {
                s.Fields,
                Field.FromMappableObject<Objects.Auftrag, AuftragsBestandItem>(nameof(Objects.Auftrag.Status), nameof(AuftragsBestandItem.StatusAuftrag)),
                Field.FromMappableObject<Objects.Auftrag, AuftragsBestandItem>(nameof(Objects.Auftrag.Datum), nameof(AuftragsBestandItem.AuftragDatum)),
                new SubqueryField {
                    Select = new SelectBuilder {
                        Fields = Sum.FromMappableObject<LieferscheinPosition>(nameof(LieferscheinPosition.Menge)),
                        From = TableName.FromMappableObject<LieferscheinPosition>(),
                        Where = FieldComparer.FromMappableObject<AngebotAuftragPosition, LieferscheinPosition>(nameof(AngebotAuftragPosition.ID), Operator.Equal,
                            nameof(LieferscheinPosition.AngebotAuftragPositionID))
                    },
                    Alias = MappableObject.GetFieldByPropertyName<AuftragsBestandItem>(nameof(AuftragsBestandItem.GelieferteMenge), false)
                }
            };
            // These helpers add the order number, the calculation and the article to the select,
            // together with their joins.
            s.AddAngebotAuftragNummerSelectAndJoin<Objects.Auftrag, AuftragsBestandItem>(nameof(AuftragsBestandItem.Kommissiosnnummer));
            s.AddKalkulationSelectAndJoin<AuftragsBestandItem>();
            s.AddArtikelSelectAndJoin<AuftragsBestandItem>(nameof(AuftragsBestandItem.ArtikelID));
            // Added as HAVING because the delivered quantity is a computed alias. If nothing was
            // delivered, the sum is NULL; the null-safe comparison counts such a position as not
            // completely delivered.
            if (FilterVollstaendingGeliefert != null) {
                // True keeps rows whose calculation Menge matches the delivered sum, and false
                // keeps the rest; for example, 10 ordered and 8 delivered is listed only under
                // false.
                s.GetHavingAsAnd().Add(FieldComparer.FromMappableObject<CalculationWithTradeCalculation, AuftragsBestandItem>(
                    nameof(CalculationWithTradeCalculation.Menge),
                    FilterVollstaendingGeliefert.Value ? Operator.Is : Operator.IsNot,
                    nameof(AuftragsBestandItem.GelieferteMenge)));
            }
            return s;
        }

        protected override IOrderByBuilder GetDefaultOrderBy() {
            // Highest AuftragID first; within one order, highest position ID first.
            return new OrderByCollecion {
                OrderBy.FromMappableObject<AuftragsBestandItem>(nameof(AuftragsBestandItem.AuftragID),sortDirection: SortDirection.Descending),
                OrderBy.FromMappableObject<AuftragsBestandItem>(nameof(AuftragsBestandItem.ID),sortDirection: SortDirection.Descending)
            };
        }

        protected override void OnLoaded(ObservableCollection<AuftragsBestandItem> items) {
            base.OnLoaded(items);

            Money netto=0, brutto=0;
            foreach (var item in items) {
                // A child's parent is the loaded row in the same order, with the same article,
                // whose ID equals the child's ChildOf. Only parents present in the current result
                // can be linked.
                item.Parent = items.FindItem(
                    i => i.AuftragID == item.AuftragID
                         && i.ArtikelID == item.ArtikelID
                         && i.ID == item.ChildOf);
                // Positions without a calculation add 0; for example, net totals of 100 and 50
                // plus one missing calculation give 150.
                netto += item.Kalkulation?.FinalPriceTotalNetto ?? 0;
                brutto += item.Kalkulation?.FinalPriceTotalBrutto ?? 0;
            }

            // A new result view model replaces the old one on every load, which raises
            // PropertyChanged for SumResults.
            SumResults = new CalculationSumResultViewModel( new CalculationSumResult {
                Brutto = brutto, Netto = netto
            });
        }

        private void DateFilterSelectionChanged(object sender, DateTimeRange e) {
            Items = null;
        }
    }
}
