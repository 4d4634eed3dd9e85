/*
 * Prepares and previews printouts of an order. Print runs inside a progress dialog: PreparePrint
 * builds the print item and positions, LoadPrintData fills in related records, a total line is
 * appended, and a list-page preview is shown. PrintArbeitsplan shows a single-page work plan for
 * one position, built from print copies made by Create and
 * PrintAngebotAuftragPositionHelper.Create.
 */
using System.Collections.Generic;
using System.Windows;

using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.WELDELIO.WWS.GUI;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Printing.PrintObjects;
using de.BrileTia.Printing.Controls;

namespace de.BrileTia.WELDELIO.WWS
{
    static class PrintAuftragHelper
    {
        public static void LoadPrintData(this PrintAuftrag auftrag)
        {
            // KundeID is loaded without a check, unlike the optional IDs below.
            auftrag.Kunde = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Kunde>(auftrag.KundeID);
            if (auftrag.VersandartID != null)
                auftrag.Versandart = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Versandart>(auftrag.VersandartID.Value);

            if (auftrag.AngebotID != null)
                auftrag.Angebot = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<AngebotBase>(auftrag.AngebotID.Value);

            if (auftrag.AnsprechpartnerID != null)
                auftrag.Ansprechpartner = MySqlHandler.SqlExecuteMapSingleSelectAllFromMappable<Ansprechpartner>(auftrag.AnsprechpartnerID.Value);
        }

        public static void Print(this Auftrag auftrag, IEnumerable<AngebotAuftragPosition> positions, PrintFlags printFlags, PrintFormKey formKey, string title)
        {
            Metro.Dialogs.ProgressDialog.Show((dlg, d) =>
            {
                var data = PrintFormHelper.PreparePrint<Auftrag, AngebotAuftragPosition, PrintAuftrag, PrintAngebotAuftragPosition>(dlg, d, formKey, auftrag, positions, printFlags, title, auftrag.AngebotAuftragNummer?.ToString());
                // When PreparePrint returns null, nothing is loaded or shown.
                if (data == null) return;

                // The order's records load first, then all positions in parallel.
                data.Item.LoadPrintData();
                data.Positions.LoadPrintData();

                // The total line is added only when positions exist, and after the sort in the
                // PrintData constructor, so it stays the last entry.
                if (data.Positions.Count > 0)
                    data.Positions.Add(data.Positions.ToTotalCoastItem());

                // The preview is stamped with the current time as its print time.
                data.ShowListPageDocumentPaginatorPeview<XAMLListPage>(System.DateTime.Now);
            });
        }

        /// <summary>
        /// Shows the work plan of one position of the order in the form chosen for Arbeitsplan,
        /// inside a progress dialog; nothing is shown when the form selection is cancelled.
        /// </summary>
        public static void PrintArbeitsplan(this Auftrag auftrag, AngebotAuftragPosition position, string title)
        {
            Metro.Dialogs.ProgressDialog.Show((dlg, d) =>
            {
                var documentName = PrintFormHelper.MakeDocumentFileName(title, auftrag.AngebotAuftragNummer?.ToString());
                // A null stream info ends the work plan without a preview.
                var info = PrintFormHelper.GetPrintStreamInfo(PrintFormKey.Arbeitsplan, documentName, d);
                if (info == null) return;

                // Wait blocks until the asynchronous preview has finished, so the progress
                // dialog's callback runs until then.
                PrintFormHelper.ShowSinglePageDocumentPaginatorPeviewAsync<PrintArbeitsplan, XAMLPage>(info, CreateArbeitsplan(auftrag, position), System.DateTime.Now, documentName, PrintFormKey.Arbeitsplan).Wait();
            });
        }

        /// <summary>
        /// The order with its customer and the position with its article and work-plan texts;
        /// company, CEOs and user are set when the preview is built.
        /// </summary>
        internal static PrintArbeitsplan CreateArbeitsplan(Auftrag auftrag, AngebotAuftragPosition position)
        {
            return new PrintArbeitsplan()
            {
                Auftrag = Create(auftrag),
                Position = PrintAngebotAuftragPositionHelper.Create(position)
            };
        }

        /// <summary>
        /// UpdateWWSProperties must run before LoadPrintData, because loading reads the copied IDs
        /// such as KundeID.
        /// </summary>
        internal static PrintAuftrag Create(Auftrag auftrag)
        {
            var result = new PrintAuftrag();

            result.UpdateWWSProperties(auftrag);
            result.LoadPrintData();

            return result;
        }
    }
}
