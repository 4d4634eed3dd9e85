/*
 * Print helpers for DocumentPaginator: a fixed lookup of media sizes, preview dialogs, and
 * printing through an XPS document writer. PageSizes is filled once in the static constructor and
 * read by both TryGetPageMediaSize overloads. The preview and print methods that return a Task
 * hand their work to TaskHelper.ExecuteInSTAThread and return its Task, since WPF dialogs need an
 * STA thread. GeneratePageSizeDictionary reads a local print queue whose name contains XPS and
 * formats its media sizes as text in the same shape as the PageSizes entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Documents;
using System.Windows.Documents.Serialization;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Printing;
using de.BrileTia.Metro.Dialogs.Printing;
using de.BrileTia.Core;
using de.BrileTia.Core.Threading;
using System.Printing.Interop;
using System.Windows;

namespace de.BrileTia.Printing
{
    //dpi : 96
    // 1 = 96/2.54 = 37.8
    public static class PrintHelper
    {
        /// <summary>
        /// Keyed by PageMediaSizeName. Every Rotated key holds the width and height of its base key
        /// exchanged, as PageRect.SwapValues would give; for example, ISOA4Rotated is ISOA4 turned
        /// sideways. Names missing from the table make both lookups return false.
        /// </summary>
        public static readonly ReadOnlyDictionary<PageMediaSizeName, PageRect> PageSizes;
        /// <summary>
        /// Runs once before PrintHelper is first used, so PageSizes is already filled whenever a
        /// lookup reads it.
        /// </summary>
        static PrintHelper()
        {
            // The read-only wrapper stops callers from adding or changing entries, and the
            // dictionary behind it is reachable only through that wrapper.
            PageSizes = new ReadOnlyDictionary<PageMediaSizeName, PageRect>(new Dictionary<PageMediaSizeName, PageRect> {
{ PageMediaSizeName.NorthAmericaLetter, new PageRect(816, 1056) },
{ PageMediaSizeName.NorthAmericaTabloid, new PageRect(1056, 1632) },
{ PageMediaSizeName.NorthAmericaLegal, new PageRect(816, 1344) },
{ PageMediaSizeName.NorthAmericaStatement, new PageRect(528, 816) },
{ PageMediaSizeName.NorthAmericaExecutive, new PageRect(696, 1008) },
{ PageMediaSizeName.ISOA3, new PageRect(1122.51968503937, 1587.40157480315) },
{ PageMediaSizeName.ISOA4, new PageRect(793.700787401575, 1122.51968503937) },
{ PageMediaSizeName.ISOA5, new PageRect(559.370078740158, 793.700787401575) },
{ PageMediaSizeName.JISB4, new PageRect(971.338582677165, 1375.74803149606) },
{ PageMediaSizeName.JISB5, new PageRect(687.874015748032, 971.338582677165) },
{ PageMediaSizeName.OtherMetricFolio, new PageRect(816, 1248) },
{ PageMediaSizeName.NorthAmericaQuarto, new PageRect(812.59842519685, 1039.37007874016) },
{ PageMediaSizeName.NorthAmerica10x14, new PageRect(960, 1344) },
{ PageMediaSizeName.NorthAmerica11x17, new PageRect(1056, 1632) },
{ PageMediaSizeName.NorthAmericaNote, new PageRect(816, 1056) },
{ PageMediaSizeName.NorthAmericaNumber9Envelope, new PageRect(372, 852) },
{ PageMediaSizeName.NorthAmericaNumber10Envelope, new PageRect(396, 912) },
{ PageMediaSizeName.NorthAmericaNumber11Envelope, new PageRect(432, 996) },
{ PageMediaSizeName.NorthAmericaNumber12Envelope, new PageRect(456, 1056) },
{ PageMediaSizeName.NorthAmericaNumber14Envelope, new PageRect(480, 1104) },
{ PageMediaSizeName.NorthAmericaCSheet, new PageRect(1632, 2112) },
{ PageMediaSizeName.NorthAmericaDSheet, new PageRect(2112, 3264) },
{ PageMediaSizeName.NorthAmericaESheet, new PageRect(3264, 4224) },
{ PageMediaSizeName.ISODLEnvelope, new PageRect(415.748031496063, 831.496062992126) },
{ PageMediaSizeName.ISOC5Envelope, new PageRect(612.283464566929, 865.511811023622) },
{ PageMediaSizeName.ISOC3Envelope, new PageRect(1224.56692913386, 1731.02362204724) },
{ PageMediaSizeName.ISOC4Envelope, new PageRect(865.511811023622, 1224.56692913386) },
{ PageMediaSizeName.ISOC6Envelope, new PageRect(430.866141732284, 612.283464566929) },
{ PageMediaSizeName.ISOC6C5Envelope, new PageRect(430.866141732284, 865.511811023622) },
{ PageMediaSizeName.ISOB4Envelope, new PageRect(944.88188976378, 1334.17322834646) },
{ PageMediaSizeName.ISOB5Envelope, new PageRect(665.196850393701, 944.88188976378) },
{ PageMediaSizeName.OtherMetricItalianEnvelope, new PageRect(415.748031496063, 869.291338582677) },
{ PageMediaSizeName.NorthAmericaMonarchEnvelope, new PageRect(372, 720) },
{ PageMediaSizeName.NorthAmericaPersonalEnvelope, new PageRect(348, 624) },
{ PageMediaSizeName.NorthAmericaGermanStandardFanfold, new PageRect(816, 1152) },
{ PageMediaSizeName.NorthAmericaGermanLegalFanfold, new PageRect(816, 1248) },
{ PageMediaSizeName.ISOB4, new PageRect(944.88188976378, 1334.17322834646) },
{ PageMediaSizeName.JapanHagakiPostcard, new PageRect(377.952755905512, 559.370078740158) },
{ PageMediaSizeName.NorthAmerica9x11, new PageRect(864, 1056) },
{ PageMediaSizeName.NorthAmerica10x11, new PageRect(960, 1056) },
{ PageMediaSizeName.OtherMetricInviteEnvelope, new PageRect(831.496062992126, 831.496062992126) },
{ PageMediaSizeName.NorthAmericaLetterExtra, new PageRect(912, 1152) },
{ PageMediaSizeName.NorthAmericaLegalExtra, new PageRect(912, 1440) },
{ PageMediaSizeName.ISOA4Extra, new PageRect(889.92, 1218.24) },
{ PageMediaSizeName.NorthAmericaSuperA, new PageRect(857.952755905512, 1345.51181102362) },
{ PageMediaSizeName.NorthAmericaSuperB, new PageRect(1152.75590551181, 1840.62992125984) },
{ PageMediaSizeName.NorthAmericaLetterPlus, new PageRect(816, 1218.24) },
{ PageMediaSizeName.OtherMetricA4Plus, new PageRect(793.700787401575, 1247.24409448819) },
{ PageMediaSizeName.ISOA3Extra, new PageRect(1217.00787401575, 1681.88976377953) },
{ PageMediaSizeName.ISOA5Extra, new PageRect(657.637795275591, 888.188976377953) },
{ PageMediaSizeName.ISOB5Extra, new PageRect(759.685039370079, 1043.14960629921) },
{ PageMediaSizeName.ISOA2, new PageRect(1587.40157480315, 2245.03937007874) },
{ PageMediaSizeName.JapanDoubleHagakiPostcard, new PageRect(755.905511811024, 559.370078740158) },
{ PageMediaSizeName.ISOA6, new PageRect(396.850393700787, 559.370078740158) },
{ PageMediaSizeName.JapanKaku2Envelope, new PageRect(907.086614173228, 1254.8031496063) },
{ PageMediaSizeName.JapanKaku3Envelope, new PageRect(816.377952755906, 1046.92913385827) },
{ PageMediaSizeName.JapanChou3Envelope, new PageRect(453.543307086614, 888.188976377953) },
{ PageMediaSizeName.JapanChou4Envelope, new PageRect(340.157480314961, 774.803149606299) },
{ PageMediaSizeName.NorthAmericaLetterRotated, new PageRect(1056, 816) },
{ PageMediaSizeName.ISOA3Rotated, new PageRect(1587.40157480315, 1122.51968503937) },
{ PageMediaSizeName.ISOA4Rotated, new PageRect(1122.51968503937, 793.700787401575) },
{ PageMediaSizeName.ISOA5Rotated, new PageRect(793.700787401575, 559.370078740158) },
{ PageMediaSizeName.JISB4Rotated, new PageRect(1375.74803149606, 971.338582677165) },
{ PageMediaSizeName.JISB5Rotated, new PageRect(971.338582677165, 687.874015748032) },
{ PageMediaSizeName.JapanHagakiPostcardRotated, new PageRect(559.370078740158, 377.952755905512) },
{ PageMediaSizeName.JapanDoubleHagakiPostcardRotated, new PageRect(559.370078740158, 755.905511811024) },
{ PageMediaSizeName.ISOA6Rotated, new PageRect(559.370078740158, 396.850393700787) },
{ PageMediaSizeName.JapanKaku2EnvelopeRotated, new PageRect(1254.8031496063, 907.086614173228) },
{ PageMediaSizeName.JapanKaku3EnvelopeRotated, new PageRect(1046.92913385827, 816.377952755906) },
{ PageMediaSizeName.JapanChou3EnvelopeRotated, new PageRect(888.188976377953, 453.543307086614) },
{ PageMediaSizeName.JapanChou4EnvelopeRotated, new PageRect(774.803149606299, 340.157480314961) },
{ PageMediaSizeName.JISB6, new PageRect(483.779527559055, 687.874015748032) },
{ PageMediaSizeName.JISB6Rotated, new PageRect(687.874015748032, 483.779527559055) },
{ PageMediaSizeName.JapanYou4Envelope, new PageRect(396.850393700787, 888.188976377953) },
{ PageMediaSizeName.JapanYou4EnvelopeRotated, new PageRect(888.188976377953, 396.850393700787) },
{ PageMediaSizeName.PRC1Envelope, new PageRect(385.511811023622, 623.622047244094) },
{ PageMediaSizeName.PRC3Envelope, new PageRect(472.44094488189, 665.196850393701) },
{ PageMediaSizeName.PRC4Envelope, new PageRect(415.748031496063, 786.141732283465) },
{ PageMediaSizeName.PRC5Envelope, new PageRect(415.748031496063, 831.496062992126) },
{ PageMediaSizeName.PRC6Envelope, new PageRect(453.543307086614, 869.291338582677) },
{ PageMediaSizeName.PRC7Envelope, new PageRect(604.724409448819, 869.291338582677) },
{ PageMediaSizeName.PRC8Envelope, new PageRect(453.543307086614, 1167.87401574803) },
{ PageMediaSizeName.PRC9Envelope, new PageRect(865.511811023622, 1224.56692913386) },
{ PageMediaSizeName.PRC10Envelope, new PageRect(1224.56692913386, 1731.02362204724) },
{ PageMediaSizeName.PRC1EnvelopeRotated, new PageRect(623.622047244094, 385.511811023622) },
{ PageMediaSizeName.PRC3EnvelopeRotated, new PageRect(665.196850393701, 472.44094488189) },
{ PageMediaSizeName.PRC4EnvelopeRotated, new PageRect(786.141732283465, 415.748031496063) },
{ PageMediaSizeName.PRC5EnvelopeRotated, new PageRect(831.496062992126, 415.748031496063) },
{ PageMediaSizeName.PRC6EnvelopeRotated, new PageRect(869.291338582677, 453.543307086614) },
{ PageMediaSizeName.PRC7EnvelopeRotated, new PageRect(869.291338582677, 604.724409448819) },
{ PageMediaSizeName.PRC8EnvelopeRotated, new PageRect(1167.87401574803, 453.543307086614) },
{ PageMediaSizeName.PRC9EnvelopeRotated, new PageRect(1224.56692913386, 865.511811023622) }});
        }
        public static string ConstantValueBindingCategorie { get; set; } = string.Empty;
        /// <summary>
        /// Builds one line per media size the XPS queue reports, with the name, width and height
        /// formatted like the entries of the PageSizes initializer.
        /// </summary>
        public static void GeneratePageSizeDictionary()
        {
            // Needs a queue on the local print server whose name contains XPS; its capabilities
            // supply the sizes.
            var xpsQueu = new LocalPrintServer().GetPrintQueues().FindItem(i => i.Name.Contains("XPS"));
            var capablities = xpsQueu.GetPrintCapabilities();
            var dict = capablities.PageMediaSizeCapability;
            var sb = new StringBuilder();
            // A fixed dot as the decimal separator keeps the numbers valid C# literals on machines
            // whose culture uses a comma, giving 793.7 rather than 793,7.
            var nic = new NumberFormatInfo() { NumberDecimalSeparator = "." };
            foreach (var item in dict)
            {
                sb.Append("{ ");
                sb.Append(nameof(PageMediaSizeName));
                sb.Append('.');
                sb.Append(item.PageMediaSizeName);
                sb.Append(", new ");
                sb.Append(nameof(PageRect));
                sb.Append('(');
                // Width and Height are nullable, so .Value throws InvalidOperationException for a
                // size the driver leaves without a value.
                sb.Append(item.Width.Value.ToString(nic));
                sb.Append(", ");
                sb.Append(item.Height.Value.ToString(nic));
                // Each entry ends with a comma and a newline, matching the lines of the PageSizes
                // table.
                sb.Append(") },");
                sb.AppendLine();
            }
            var s = sb.ToString();
        }

        public static void PreviewShow(this DocumentPaginator documentPaginator)
        {
            // Show returns at once, and the preview stays open after this method ends.
            var p = new PrintPreviewDialog(documentPaginator);
            p.Show();
        }
        public static void PreviewShowDialog(this DocumentPaginator documentPaginator, Action<PrintPreviewDialog> loadedCallback = null)
        {
            var dlg = new PrintPreviewDialog(documentPaginator);
            if (loadedCallback != null)
            {
                // The handler reaches itself through lodedContainer so that it can unsubscribe
                // before calling back; the callback therefore runs only on the first Loaded, even
                // if the dialog raises Loaded again.
                Action lodedContainer = null;
                RoutedEventHandler loadedEventHandler = (s, e) => lodedContainer();
                lodedContainer = new Action(() =>
                    {
                        dlg.Loaded -= loadedEventHandler;
                        loadedCallback(dlg);
                    });
                dlg.Loaded += loadedEventHandler;
            }
            // ShowDialog blocks until the preview is closed.
            dlg.ShowDialog();
        }
        public static Task PreviewShowDialogAsync(this DocumentPaginator documentPaginator, Action<PrintPreviewDialog> loadedCallback = null)
        {
            // The modal preview runs inside the work handed to ExecuteInSTAThread, and the
            // returned Task is the one that method gives back.
            return TaskHelper.ExecuteInSTAThread(new Action(() => PreviewShowDialog(documentPaginator, loadedCallback)));
        }
        public static Task PrintAsync(this DocumentPaginator documentPaginator, System.Printing.PrintServer printServer, string printer, System.Printing.PrintTicket ticket, IProgress progress)
        {
            return TaskHelper.ExecuteInSTAThread(new Action(() =>
            {
                // GetPrintQueue looks up the named queue on the given server; the using block
                // disposes it once Write has returned.
                using (var printJob = printServer.GetPrintQueue(printer))
                {
                    // The writer is tied to this queue, so Write sends the job to it.
                    var writer = PrintQueue.CreateXpsDocumentWriter(printJob);
                    // Every print ticket request raised while writing gets the caller's ticket,
                    // whatever its level.
                    writer.WritingPrintTicketRequired += new WritingPrintTicketRequiredEventHandler((s, e) => e.CurrentPrintTicket = ticket);
                    writer.WritingProgressChanged += (s, e) =>
                    {
                        // Per-page events report the page number as progress, and the first page
                        // switches the bar to determinate with the printingPages text. Any other
                        // level makes the bar indeterminate, and only the document-sequence level
                        // sets the text that says it is waiting for the driver.
                        if (e.WritingLevel == WritingProgressChangeLevel.FixedPageWritingProgress)
                        {
                            progress.Value = e.Number;
                            if (e.Number == 1)
                            {
                                progress.IsIndeterminate = false;
                                progress.Message = StringResourceLoader.Instance.FindString("printingPages");
                            }
                        }
                        else
                        {
                            progress.IsIndeterminate = true;
                            if (e.WritingLevel == WritingProgressChangeLevel.FixedDocumentSequenceWritingProgress)
                                progress.Message = StringResourceLoader.Instance.FindString("waitingForPrintDriverDotDotDot");
                        }
                    };
                    // Write is synchronous and pulls pages through the paginator's GetPage on this
                    // thread; a stale LSVisualPaginator then generates on its own layout thread
                    // through Invoke before the page is returned.
                    writer.Write(documentPaginator);
                }
            }));
        }
        /// <summary>
        /// For a name missing from the table, this returns false with a default PageRect whose
        /// width and height are both 0.
        /// </summary>
        public static bool TryGetPageMediaSize(PageMediaSizeName name, out PageRect rect)
        {
            if (!PageSizes.ContainsKey(name))
            {
                rect = default(PageRect);
                return false;
            }
            rect = PageSizes[name];
            return true;
        }
        /// <summary>
        /// Same lookup, but it returns the two sides separately; both are 0 when the name is
        /// missing.
        /// </summary>
        public static bool TryGetPageMediaSize(PageMediaSizeName name, out double width, out double height)
        {
            if (!PageSizes.ContainsKey(name))
            {
                width = height = 0;
                return false;
            }
            var rect = PageSizes[name];
            width = rect.Width;
            height = rect.Height;
            return true;
        }
    }
}
