/*
 * Dialog for editing terms of payment, marked with the "editTermsOfPayment" permission, titled by
 * the string under that key and centred on its owner. Its list setup comes from the payment-terms
 * infos, created anew on each read.
 */
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Permissions;
using de.BrileTia.Metro.Dialogs;
using de.BrileTia.UI;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.GUI.Stammdaten
{
    [Permission("editTermsOfPayment")]
    internal class ZahlungsbedingungenBearbeiten : ListBearbeitenDialog
    {
        public ZahlungsbedingungenBearbeiten()
            : base(AppEx.CurrentAppEx.FindString("editTermsOfPayment"), WindowStartupLocation.CenterOwner)
        {
        }

        public override ListBearbeitenInfos ErstellenBearbeitenInfos => new AuswahlInfos.ZahlungsbedingungAuswahlErstellenBearbeitenInfos();
    }
}
