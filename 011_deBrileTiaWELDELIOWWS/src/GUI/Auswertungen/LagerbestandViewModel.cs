/*
 * Lists the stock of each article: the received quantity is the sum of the nested order-line
 * quantities, and the issued quantity is the sum of delivery-note quantities reached through
 * offer/order lines. Both sums are computed per article row and fall back to 0. Article filters
 * (the selected article and the excluded IDs) go into the WHERE clause through
 * GetAdditionalSelectWhere. Filters on the difference between received and issued quantity go into
 * a HAVING clause built in GetBaseSelectCommand. Every filter setter raises its change
 * notification and then sets Items to null.
 */
using System.Collections.Generic;
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.UI;
using de.BrileTia.Data.SQL;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data;
using System.Linq.Expressions;
using System.Windows.Input;
using de.BrileTia.WELDELIO.WWS.GUI.Auswertungen;

namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen
{
    class LagerbestandViewModel : ListViewModelBase<Objects.ArtikelLagerbestand, long>
    {
        /// <summary>
        /// The blacklist holds article IDs that are excluded both from the result list and from the
        /// article picker dialog. A null blacklist excludes nothing.
        /// </summary>
        public LagerbestandViewModel(IEnumerable<long> blacklist) : base()
        {
            this.Blacklist = blacklist;
        }

        /// <summary>
        /// Passes null, so no article is excluded.
        /// </summary>
        public LagerbestandViewModel() : this(null)
        {
        }

        public IEnumerable<long> Blacklist { get; }

        private RelayICommand _ClearSelectItemCommand;

        public ICommand ClearSelectItemCommand
        {
            get
            {
                if (_ClearSelectItemCommand == null)
                {
                    // The command can execute only while an article is selected. Executing it goes
                    // through the SelectedArtikel setter, so Items is cleared as well.
                    _ClearSelectItemCommand = new RelayICommand((p) => SelectedArtikel != null, (p) =>
                    {
                        SelectedArtikel = null;
                    });
                }
                return _ClearSelectItemCommand;
            }
        }

        /// <summary>
        /// The field is nullable, but the getter maps null to false, so an unset value and false
        /// filter the same way.
        /// </summary>
        private bool? _NotZero = null;

        public bool NotZero
        {
            get
            {
                return _NotZero.HasValue ? _NotZero.Value : false;
            }
            set
            {
                _NotZero = value;
                RaisePropertyChanged("NotZero");
                // Items is set to null after the notification, so any list already loaded is
                // dropped whenever the filter changes.
                Items = null;
            }
        }

        private int? _RangeEnd;

        public int? RangeEnd
        {
            get
            {
                return _RangeEnd;
            }
            set
            {
                _RangeEnd = value;
                RaisePropertyChanged("RangeEnd");
                Items = null;
            }
        }

        private int? _RangeStart;

        public int? RangeStart
        {
            get
            {
                return _RangeStart;
            }
            set
            {
                _RangeStart = value;
                RaisePropertyChanged("RangeStart");
                Items = null;
            }
        }

        private Artikel _SelectedArtikel = null;

        public Artikel SelectedArtikel
        {
            get
            {
                return _SelectedArtikel;
            }
            set
            {
                _SelectedArtikel = value;
                RaisePropertyChanged("SelectedArtikel");
                Items = null;
            }
        }

        private RelayICommand _SelectItemCommand;

        public System.Windows.Input.ICommand SelectItemCommand
        {
            get
            {
                if (_SelectItemCommand == null)
                {
                    _SelectItemCommand = new RelayICommand((p) =>
                    {
                        // The dialog receives the same blacklist, so excluded articles are not
                        // offered. The two false flags are passed as they stand.
                        var vm = new ArtikelAuswahl(this.Blacklist, false, false);
                        var result = vm.ShowDialog();
                        // ShowDialog returns a nullable bool; only true changes the selection,
                        // while false or null leaves the current article selected.
                        if (result == true)
                        {
                            SelectedArtikel = vm.SelectedItem;
                        }
                    });
                }
                return _SelectItemCommand;
            }
        }

        /// <summary>
        /// Starts as true, so the base select generates a limit until the user switches it off.
        /// </summary>
        private bool _Limit = true;

        public bool UseLimit
        {
            get
            {
                return _Limit;
            }
            set
            {
                _Limit = value;
                base.RaisePropertyChanged("UseLimit");
                Items = null;
            }
        }

        protected override bool GenerateLimitOnSelect
        {
            get
            {
                // The base class reads this property to decide whether the select gets a limit.
                return UseLimit;
            }
        }

        protected override IWhereBuilder GetAdditionalSelectWhere()
        {
            // The base class's own condition is the first member, so the additions here are
            // AND-combined with it rather than replacing it.
            var result = new AndWhere() { base.GetAdditionalSelectWhere() };
            if (SelectedArtikel != null)
            {
                result.Add(FieldValueComparer.FromMappableObject<Artikel>(nameof(SelectedArtikel.ID), de.BrileTia.Data.SQL.Builder.Operator.Is, SelectedArtikel.ID));
            }
            if (Blacklist != null)
            {
                // The InBuilder builds an IN list over Artikel.ID from the blacklist; setting
                // IsNot on the next line negates it, so listed articles are excluded.
                var notIn = InBuilder<long>.CreateFromMappableObject<Artikel>(nameof(Artikel.ID), Blacklist, true, InBuilderNoItemsBehavior.NoRowsReturned, false);
                notIn.IsNot = true;
                result.Add(notIn);
            }
            
            return result;
        }

        /// <summary>
        /// Built once per type from the column names that the two IfNull aliases also use, giving
        /// "(received - issued)". The HAVING conditions can then refer to the computed columns by
        /// their aliases.
        /// </summary>
        static readonly string CalculationDifferenceString = "(" + MappableObject.GetFieldByPropertyName<ArtikelLagerbestand>(nameof(ArtikelLagerbestand.Wareneingang), false) + " - " + MappableObject.GetFieldByPropertyName<ArtikelLagerbestand>(nameof(ArtikelLagerbestand.Warenausgang), false) + ")";

        /// <summary>
        /// A null bound adds nothing. For example, RangeStart = 5 adds "(received - issued) &gt;=
        /// 5"; the value is inserted as text via ToString.
        /// </summary>
        private static void AddHaving(AndWhere and, int? val, de.BrileTia.Data.SQL.Builder.Operator op)
        {
            if (val.HasValue)
            {
                and.Add(new FieldComparer(CalculationDifferenceString, op, val.Value.ToString()));
            }
        }

        protected override SelectBuilder GetBaseSelectCommand()
        {
            SelectBuilder baseSelect = new SelectBuilder();
            // Each IfNull wraps a subquery correlated to the outer article by Artikel.ID, and 0
            // replaces a missing sum. In the received subquery, Menge is taken from a Calculation
            // nested in BestellungPosition. The issued subquery left-joins offer/order lines to
            // delivery-note lines and sums the delivery-note Menge.
            baseSelect.Fields = new FieldCollection()
            {
                Field.FromMappableObject<ArtikelLagerbestand>(nameof(ArtikelLagerbestand.ID)),
                Field.FromMappableObject<ArtikelLagerbestand>(nameof(ArtikelLagerbestand.Bezeichnung)),
                new IfNull()
                {
                    Field = new SelectBuilder()
                    {
                        Fields = Sum.FromNestedMappableObject<BestellungPosition, Calculation>("Menge"),
                        From = TableName.FromMappableObject<BestellungPosition>(),
                        Where = FieldComparer.FromMappableObject<BestellungPosition, Artikel>(nameof(BestellungPosition.ArtikelID), de.BrileTia.Data.SQL.Builder.Operator.Is, nameof(Artikel.ID)),
                        Group = GroupBy.FromMappableObject<BestellungPosition>(nameof(BestellungPosition.ArtikelID))
                    },
                    AltenativeValue = 0,
                    Alias = MappableObject.GetFieldByPropertyName<ArtikelLagerbestand>(nameof(ArtikelLagerbestand.Wareneingang), false),
                },
                new IfNull()
                {
                    Field = new SelectBuilder()
                    {
                        Fields = Sum.FromMappableObject<LieferscheinPosition>(nameof(LieferscheinPosition.Menge)),
                        From = JoinBuilder.FromMappableObject<AngebotAuftragPosition, LieferscheinPosition>(de.BrileTia.Data.SQL.Builder.Join.Left, nameof(AngebotAuftragPosition.ID), de.BrileTia.Data.SQL.Builder.Operator.Is, nameof(LieferscheinPosition.AngebotAuftragPositionID)),
                        Where = FieldComparer.FromMappableObject<AngebotAuftragPosition, Artikel>(nameof(AngebotAuftragPosition.ArtikelID), de.BrileTia.Data.SQL.Builder.Operator.Is, nameof(Artikel.ID)),
                        Group = GroupBy.FromMappableObject<AngebotAuftragPosition>(nameof(AngebotAuftragPosition.ArtikelID))
                    },
                    AltenativeValue = 0,
                    Alias = MappableObject.GetFieldByPropertyName<ArtikelLagerbestand>(nameof(ArtikelLagerbestand.Warenausgang), false),
                },
            };
            // The outer query reads Artikel, so articles with no movements also appear, with both
            // quantities at 0 through IfNull.
            baseSelect.From = TableName.FromMappableObject<Artikel>();

            // Collects the filters on the computed difference; RangeStart and RangeEnd are
            // inclusive bounds.
            var has = new AndWhere();
            AddHaving(has, RangeStart, Operator.GreaterThanOrEqual);
            AddHaving(has, RangeEnd, Operator.SmallerThanOrEqual);
            if (NotZero)
            {
                // Drops rows whose received and issued quantities are equal.
                has.Add(new FieldValueComparer(CalculationDifferenceString, Operator.IsNot, 0));
            }
            // A HAVING clause is assigned only when at least one condition exists, so an empty
            // AndWhere is never set.
            if (has.Count > 0)
            {
                baseSelect.Having = has;
            }

            return baseSelect;
        }
    }
}
