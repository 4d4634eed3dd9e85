/*
 * Selection dialog for Kalkulationszuschlag entries. The Firmeninfo view model uses the
 * parameterless constructor, which passes a null calculation.
 */
using de.BrileTia.Core;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Resources;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    class KalkulationszuschlagAuswahl : AuswahlDialog<Kalkulationszuschlag>
    {
        public KalkulationszuschlagAuswahl() : this(null)
        {

        }

        /// <summary>
        /// The given calculation, null included, goes unchanged to
        /// KalkulationszuschlagErstellenBearbeitenInfos, which decides what is offered.
        /// </summary>
        public KalkulationszuschlagAuswahl(CalculationWithTradeCalculationBase kalk) : base(AppEx.CurrentAppEx.FindString("surcharge"), false, WindowStartupLocation.CenterOwner, true)
        {
            AuswahlInfos = new AuswahlInfos.KalkulationszuschlagErstellenBearbeitenInfos(kalk);
        }

        public override Metro.Dialogs.AuswahlInfos AuswahlInfos { get; }

    }
}
