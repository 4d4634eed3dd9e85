using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen.ViewModel
{
    /// <summary>
    /// An order position with a quality check, with its article's fields and its supplier's name
    /// from the query.
    /// </summary>
    internal class OffeneGuetepruefungenItem : AngebotAuftragPosition
    {
    }

    /// <summary>
    /// Order positions that carry a quality check, filtered by check date, checked date and
    /// unchecked only (the settings of OffeneGuetepruefungenSettings).
    /// </summary>
    internal class OffeneGuetepruefungenViewModel : ListViewModelBase<OffeneGuetepruefungenItem, long>
    {
        private bool _JustUnchecked = true;
        private DateTimeRange _CheckOnRange;
        private DateTimeRange _CheckedOnRange;

        public bool JustUnchecked
        {
            get { return _JustUnchecked; }
            set { _JustUnchecked = value; RaisePropertyChanged(nameof(JustUnchecked)); Items = null; }
        }

        public DateTimeRange CheckOnRange => _CheckOnRange ?? (_CheckOnRange = new DateTimeRange(eventHandler: (s, e) => Items = null));

        public DateTimeRange CheckedOnRange => _CheckedOnRange ?? (_CheckedOnRange = new DateTimeRange(eventHandler: (s, e) => Items = null));

        protected override IWhereBuilder GetAdditionalSelectWhere()
        {
            var a = new AndWhere {
                base.GetAdditionalSelectWhere(),
                IsNull.FromMappableObject<OffeneGuetepruefungenItem>(nameof(OffeneGuetepruefungenItem.AuftragID), true, true),
                IsNull.FromMappableObject<OffeneGuetepruefungenItem>(nameof(OffeneGuetepruefungenItem.GuetePruefung), true, true),
                CheckOnRange.GetWhereFromMappableObject<OffeneGuetepruefungenItem>(nameof(OffeneGuetepruefungenItem.GuetePruefungAm)),
                CheckedOnRange.GetWhereFromMappableObject<OffeneGuetepruefungenItem>(nameof(OffeneGuetepruefungenItem.GueteGeprueftAm))
            };
            // An unset flag counts as unchecked.
            if (JustUnchecked)
                a.Add(new OrWhere {
                    IsNull.FromMappableObject<OffeneGuetepruefungenItem>(nameof(OffeneGuetepruefungenItem.GueteGeprueft)),
                    FieldValueComparer.FromMappableObject<OffeneGuetepruefungenItem>(nameof(OffeneGuetepruefungenItem.GueteGeprueft), Operator.Equal, false)
                });
            return a;
        }

        protected override SelectBuilder GetBaseSelectCommand()
        {
            var s = base.GetBaseSelectCommand();
            s.AddArtikelSelectAndJoin<OffeneGuetepruefungenItem>(nameof(OffeneGuetepruefungenItem.ArtikelID), nameof(OffeneGuetepruefungenItem.ArtikelBezeichnung), nameof(OffeneGuetepruefungenItem.ArtikelVersorgungsnumer), nameof(OffeneGuetepruefungenItem.ArtikelTeilekennzeichnung), true);
            s.AddLieferantSelectAndJoin<OffeneGuetepruefungenItem>(nameof(OffeneGuetepruefungenItem.Lieferant), nameof(OffeneGuetepruefungenItem.LieferantName), true);
            return s;
        }
    }
}
