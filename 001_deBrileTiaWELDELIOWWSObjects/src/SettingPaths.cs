/*
 * Serializable settings for two folder paths, incoming invoices and technical drawings, each
 * falling back to a fixed relative folder name when blank and exposing an absolute form resolved
 * through Path.GetFullPath. The absolute forms are excluded from XML serialization and are
 * re-announced whenever their relative path is set.
 */
using System;
using System.IO;
using de.BrileTia.Core.UI;
using System.Xml.Serialization;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    [Serializable]
    public class SettingPaths: NotifyBase
    {
        private string _IncomingInvoices;
        private string _TechnicalDrawings;

        public string IncomingInvoices 
        { 
            get 
            {
                // A null, empty or whitespace value is replaced with the default and written back
                // to the field, so the getter never returns blank.
                if (String.IsNullOrWhiteSpace(this._IncomingInvoices))
                    this._IncomingInvoices = "Eingangsrechnungen";
                return this._IncomingInvoices; 
            } 
            set 
            {
                this._IncomingInvoices = value;
                this.RaisePropertyChanged("IncomingInvoices");
                this.RaisePropertyChanged("IncomingInvoicesAbsolute");
            } 
        }

        [XmlIgnore]
        public string IncomingInvoicesAbsolute
        {
            get
            {
                // A relative value such as the default resolves against the process's current
                // working directory, so the result follows that directory.
                return System.IO.Path.GetFullPath(this.IncomingInvoices);
            }
        }

        public string TechnicalDrawings
        {
            get 
            {
                if (string.IsNullOrWhiteSpace(this._TechnicalDrawings))
                    this._TechnicalDrawings = "Zeichnungen";
                return this._TechnicalDrawings; 
            }
            set 
            {
                this._TechnicalDrawings = value;
                this.RaisePropertyChanged("TechnicalDrawings");
                this.RaisePropertyChanged("TechnicalDrawingsAbsolute");
            }
        }

        [XmlIgnore]
        public string TechnicalDrawingsAbsolute
        {
            get
            {
                return System.IO.Path.GetFullPath(this.TechnicalDrawings);
            }
        }
    }
}
