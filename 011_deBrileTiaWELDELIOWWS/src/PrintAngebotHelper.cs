/*
 * Loads the customer, contact person and shipping method of a print offer from the database, each
 * only when its ID is set; a missing ID leaves that property untouched.
 */
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Printing.PrintObjects;

namespace de.BrileTia.WELDELIO.WWS
{
    public static class PrintAngebotHelper
    {
        public static void LoadPrintData(this PrintAngebot angebot)
        {
            if (angebot.KundeID != null)
                angebot.Kunde = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Kunde>(angebot.KundeID.Value);

            if (angebot.AnsprechpartnerID != null)
                angebot.Ansprechpartner = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Ansprechpartner>(angebot.AnsprechpartnerID.Value);

            if (angebot.VersandartID != null)
                angebot.Versandart = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Versandart>(angebot.VersandartID.Value);
        }
    }
}
