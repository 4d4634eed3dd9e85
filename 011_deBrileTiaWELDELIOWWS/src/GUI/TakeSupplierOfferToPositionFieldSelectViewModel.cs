/*
 * Holds three yes/no choices about taking values from a Lieferantenanfrage into an
 * AngebotAuftragPosition, and each choice raises change notification for binding.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    internal class TakeSupplierOfferToPositionFieldSelectViewModel
        : NotifyBase
    {
        public TakeSupplierOfferToPositionFieldSelectViewModel(Lieferantenanfrage lieferantenanfrage, AngebotAuftragPosition position)
        {
            Lieferantenanfrage = lieferantenanfrage;
            Position = position;

            // Preselected only when the position has no LieferzeitTage text and the request has
            // one. For example, a null position value with a request value of "10" gives true,
            // while any non-empty position value gives false.
            this.TakeLieferzeitTage = string.IsNullOrEmpty(position.LieferzeitTage) && !string.IsNullOrEmpty(lieferantenanfrage.LieferzeitTage);
            // Follows the same rule for the date: true only when the position has no GueltigBis
            // and the request has one.
            this.TakeGueltigBis = !position.GueltigBis.HasValue && lieferantenanfrage.GueltigBis.HasValue;
            // Calculation is always preselected, whatever either object holds.
            this.TakeCalculation = true;
        }

        public Lieferantenanfrage Lieferantenanfrage { get; }
        public AngebotAuftragPosition Position { get; }

        #region Properties

        private bool _TakeCalculation;
        public bool TakeCalculation
        {
            get => _TakeCalculation;
            set
            {
                _TakeCalculation = value;
                // Notification is raised on every set, even when the value does not change.
                RaisePropertyChanged(nameof(TakeCalculation));
            }
        }

        private bool _TakeGueltigBis;
        public bool TakeGueltigBis
        {
            get => _TakeGueltigBis;
            set
            {
                _TakeGueltigBis = value;
                RaisePropertyChanged(nameof(TakeGueltigBis));
            }
        }

        private bool _TakeLieferzeitTage;
        public bool TakeLieferzeitTage
        {
            get => _TakeLieferzeitTage;
            set
            {
                _TakeLieferzeitTage = value;
                RaisePropertyChanged(nameof(TakeLieferzeitTage));
            }
        }


        #endregion Properties

    }
}
