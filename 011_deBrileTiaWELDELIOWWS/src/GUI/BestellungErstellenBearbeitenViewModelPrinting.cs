/*
 * Prints an order. PreparePrint builds the print data from Item and Positionen.Items. The supplier
 * and any linked Auftrag are then loaded, and each position gets its article, VAT data and source
 * Auftrag position, plus any supplier request it came from. Position loads run in parallel, and a
 * total line is appended only after all of them finish. The preview is then shown.
 */
using de.BrileTia.Printing.Controls;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    using Objects;
    using Permissions;
    using UI;
    using UI.Dialogs;
    using Printing.Controls;
    using Printing.PrintObjects;
    using Data.SQL.Builder;
    using Metro.Dialogs;
    using MahApps.Metro.Controls;
    using System.Windows;
    using MySqlConnector;
    using Data;
    using Core;

    internal partial class BestellungErstellenBearbeitenViewModel
    {
        /// <summary>
        /// Requires a print flag value and a loaded order.
        /// </summary>
        private bool CanPrint(PrintFlags? flags) => flags.HasValue && Item != null;

        private void Print(PrintFlags? flags)
        {
            ProgressDialog.Show((dlg, d) =>
            {
                var printData = PrintFormHelper.PreparePrint<Bestellung, BestellungPosition, Printing.PrintObjects.PrintBestellung, Printing.PrintObjects.PrintBestllungPosition>(dlg, d, PrintFormKey.Bestellung, Item, Positionen.Items, flags, AppEx.CurrentAppEx.FindString("order"), $"{Item.ID} {Item.LieferantName}");
                // Null print data ends the callback, so no preview is shown.
                if (printData == null) return;

                printData.Item.Lieferant = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Lieferant>(printData.Item.LieferantID);

                if (printData.Item.AuftragID.HasValue)
                    printData.Item.Auftrag = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Auftrag>(printData.Item.AuftragID.Value);

                // Each iteration fills only its own position, except that supplier request codes
                // and reply dates are also collected into the order's LieferantAngebote.
                System.Threading.Tasks.Parallel.ForEach(printData.Positions, position =>
                {
                    position.Artikel = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Artikel>(position.ArtikelID);

                    PrintKalkulationHelper.LoadMwSt(position);

                    if (position.AngebotAuftragPositionID.HasValue)
                    {
                        position.AuftragAngebotPosition = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<AngebotAuftragPosition>(position.AngebotAuftragPositionID.Value);

                        if (position.AuftragAngebotPosition.UebernommenVonLieferantenAnfrage.HasValue)
                        {
                            position.Lieferantenanfrage = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Lieferantenanfrage>(position.AuftragAngebotPosition.UebernommenVonLieferantenAnfrage.Value);

                            if (position.Lieferantenanfrage.KennzeichenLieferant != null)
                            {
                                // TryAdd keeps the first date added for a supplier code, so when
                                // several positions share a code only one date is kept.
                                printData.Item.LieferantAngebote.TryAdd(position.Lieferantenanfrage.KennzeichenLieferant, position.Lieferantenanfrage.RueckmeldeDatum);
                            }
                        }
                    }
                });

                // Appended after the loop, so the total line is not part of the per-position
                // loading.
                printData.Positions.Add(printData.Positions.ToTotalCoastItem());
                printData.ShowListPageDocumentPaginatorPeview<XAMLListPage>(DateTime.Now);
            });
        }
    }
}
