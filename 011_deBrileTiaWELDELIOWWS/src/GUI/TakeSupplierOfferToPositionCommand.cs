/*
 * Copies a Lieferantenanfrage's supplier, delivery time, validity, calculation and free text onto
 * an AngebotAuftragPosition. The user first picks which optional parts to take in a
 * TakeSupplierOfferToPositionFieldSelect dialog. The static Execute does the work and can be
 * called directly. The command form gets both objects from the command parameter, falls back to
 * the constructor's callbacks for whichever one the parameter is not, and does nothing unless both
 * are non-null.
 */
using System;
using de.BrileTia.WELDELIO.WWS.Objects;
using System.Windows;
using de.BrileTia.WELDELIO.WWS.Resources;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class TakeSupplierOfferToPositionCommand : Core.UI.CommandBase
    {
        private readonly Func<Lieferantenanfrage> getLieferantenAnfrage;
        private readonly Func<AngebotAuftragPosition> getPosition;

        public TakeSupplierOfferToPositionCommand(Func<Lieferantenanfrage> getLieferantenAnfrage, Func<AngebotAuftragPosition> getPosition)
        {
            // Null callbacks are rejected here so TryGetItems can call them without checks.
            this.getLieferantenAnfrage = getLieferantenAnfrage ?? throw new ArgumentNullException(nameof(getLieferantenAnfrage));
            this.getPosition = getPosition ?? throw new ArgumentNullException(nameof(getPosition));
        }

        /// <summary>
        /// Takes a Lieferantenanfrage and applies it to a AngeobAuftragPosition
        /// </summary>
        public static bool Execute(Lieferantenanfrage lieferantenanfrage, AngebotAuftragPosition position)
        {
            // check dialog result
            var dlg = new TakeSupplierOfferToPositionFieldSelect(lieferantenanfrage, position);
            // ShowDialog returns bool?, so both false and null count as cancel and the position is
            // left unchanged.
            if (dlg.ShowDialog() != true)
            {
                return false;
            }

            // this has to be set always
            position.Lieferant = lieferantenanfrage.LieferantID;
            position.LieferantName = lieferantenanfrage.LieferantName;
            position.UebernommenVonLieferantenAnfrage = lieferantenanfrage.ID;

            if (dlg.TakeLieferzeitTage)
            {
                position.LieferzeitTage = lieferantenanfrage.LieferzeitTage;
                // If LieferzeitTage is "14", the expected date becomes today at midnight plus 14
                // days. Text that is not an integer is still copied but leaves
                // ExcpectedDateOfDelivery as it was.
                if (int.TryParse(lieferantenanfrage.LieferzeitTage, out var da))
                {
                    position.ExcpectedDateOfDelivery = DateTime.Now.Date.AddDays(da);
                }
            }

            if (dlg.TakeGueltigBis)
            {
                position.GueltigBis = lieferantenanfrage.GueltigBis;
            }

            if (dlg.TakeCalculation)
            {
                lieferantenanfrage.CopyKalkulationTo(position);
            }

            // Free text is taken whatever the dialog says. Existing text stays in place and the
            // inquiry text follows after a blank line, while empty or whitespace-only text is
            // replaced.
            if (!string.IsNullOrWhiteSpace(position.Freitext))
            {
                position.Freitext += Environment.NewLine + Environment.NewLine + lieferantenanfrage.Freitext;
            }
            else
            {
                position.Freitext = lieferantenanfrage.Freitext;
            }

            return true;
        }

        /// <inheritdoc/>
        public override bool CanExecute(object parameter)
        {
            // The callbacks run on every CanExecute query, so availability follows their current
            // return values.
            return this.TryGetItems(parameter, out _, out _);
        }

        /// <inheritdoc/>
        public override void Execute(object parameter)
        {
            if (this.TryGetItems(parameter, out var lieferantenanfrage, out var position))
            {
                Execute(lieferantenanfrage, position);
            }
        }

        /// <summary>
        /// Tries to get a <see cref="Lieferantenanfrage"/> and <see cref="AngebotAuftragPosition"/> from the given <paramref name="parameter"/> or callbacks
        /// </summary>
        private bool TryGetItems(object parameter, out Lieferantenanfrage lieferantenanfrage, out AngebotAuftragPosition position)
        {
            if (parameter is Lieferantenanfrage la)
            {
                lieferantenanfrage = la;
            }
            else
            {
                lieferantenanfrage = this.getLieferantenAnfrage();
            }

            // A parameter can supply only one of the two objects; the other always comes from its
            // callback.
            if (parameter is AngebotAuftragPosition p)
            {
                position = p;
            }
            else
            {
                position = this.getPosition();
            }

            return lieferantenanfrage != null && position != null;
        }
    }
}
