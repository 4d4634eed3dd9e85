/*
 * Provides a selection dialog for incoming invoices. Its list comes from an
 * EingangsRechnungAuswahlInfo, which each constructor builds for a supplier, for an order, or with
 * no constraint. SearchText reads and writes that info's view model, which must implement
 * ISearchText or the cast throws.
 */
using de.BrileTia.Core;
using de.BrileTia.WELDELIO.WWS.GUI;
using de.BrileTia.WELDELIO.WWS.GUI.AuswahlInfos;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
	class EingangsRechnungAuswahl : AuswahlDialog<EingangsRechnung>
	{
		public EingangsRechnungAuswahl(LieferantBase lieferant) : base(AppEx.AppFindString("incomingInvoice"))
		{
			this.AuswahlInfos = new EingangsRechnungAuswahlInfo(lieferant);
		}

		public EingangsRechnungAuswahl(BestellungBase bestellung) : base(AppEx.AppFindString("incomingInvoice"))
		{
			this.AuswahlInfos = new EingangsRechnungAuswahlInfo(bestellung);
		}

                public EingangsRechnungAuswahl() : base(AppEx.AppFindString("incomingInvoice"))
                {
                        this.AuswahlInfos = new EingangsRechnungAuswahlInfo();
                }

                /// <summary>
                /// This property is get-only, so only a constructor can set it, and every
                /// constructor here does.
                /// </summary>
                public override Metro.Dialogs.AuswahlInfos AuswahlInfos { get; }
                public string SearchText { get => ((ISearchText) this.AuswahlInfos.ViewModel).SearchText; set => ((ISearchText)this.AuswahlInfos.ViewModel).SearchText = value; }
        }
}
