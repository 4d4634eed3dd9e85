/*
 * Holds the preview dialog state that is kept between uses: whether to close after printing, the
 * zoom, the preview mode and a PrintPreviewSettings object, all in a serializable class. Merge
 * lays document-supplied defaults over the stored print settings.
 */
using de.BrileTia.Printing.Controls;
using System;

namespace de.BrileTia.Metro.Dialogs.Printing
{
    [Serializable]
    public class PersistentPrintPreviewSettings
    {
        public bool CloseAfterPrint { get; set; }

        public PrintPreviewSettings PrintSettings { get; set; } = new PrintPreviewSettings();

        public bool ShowAsPreview { get; set; }

        public double Zoom { get; set; }

        /// <summary>
        /// Each field is copied only when the defaults set it, so stored choices stay wherever the
        /// defaults say nothing. That means a positive copy count, an orientation or media size
        /// with a value, or a non-null printer name.
        /// </summary>
        internal void Merge(PrintPreviewSettings defaultTicketSettings)
        {
            if (defaultTicketSettings == null)
            {
                return;
            }

            if (defaultTicketSettings.CopyCount > 0)
            {
                this.PrintSettings.CopyCount = defaultTicketSettings.CopyCount;
            }

            if (defaultTicketSettings.Orientation.HasValue)
            {
                this.PrintSettings.Orientation = defaultTicketSettings.Orientation;
            }

            if (defaultTicketSettings.PageMediaSizeName.HasValue)
            {
                this.PrintSettings.PageMediaSizeName = defaultTicketSettings.PageMediaSizeName;
            }

            if (defaultTicketSettings.SelectedPrinterName != null)
            {
                this.PrintSettings.SelectedPrinterName = defaultTicketSettings.SelectedPrinterName;
            }
        }
    }
}
