/*
 * Extends a material provision line with the objects its printout needs: unit of measure, article,
 * tool and the offer or order position it belongs to. Each setter stores the reference and raises
 * a change notice named after the property, so bound row templates can update. The referenced
 * objects are only held here, never loaded or checked.
 */
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    public class PrintMaterialbeistellungPosition : MaterialbeistellungPosition
    {
        #region Felder

        private Mengeneinheit _Mengeneinheit;
        private Artikel _Artikel;
        private Werkzeug _Werkzeug;
        private AngebotAuftragPosition _AngebotAuftragPosition;

        #endregion

        #region Properties

        public AngebotAuftragPosition AngebotAuftragPosition
        {
            get { return _AngebotAuftragPosition; }
            set
            {
                _AngebotAuftragPosition = value;
                RaisePropertyChanged("AngebotAuftragPosition");
            }
        }
        public Artikel Artikel
        {
            get { return _Artikel; }
            set
            {
                _Artikel = value;
                RaisePropertyChanged("Artikel");
            }
        }
        public Mengeneinheit Mengeneinheit
        {
            get { return _Mengeneinheit; }
            set
            {
                _Mengeneinheit = value;
                RaisePropertyChanged("Mengeneinheit");
            }
        }
        public Werkzeug Werkzeug
        {
            get { return _Werkzeug; }
            set
            {
                _Werkzeug = value;
                RaisePropertyChanged("Werkzeug");
            }
        }

        #endregion
    }
}
