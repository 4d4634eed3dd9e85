/*
 * Extends a material provision with what its printout shows: company info, supplier, contact, the
 * related order, shipping type, a free-text address, a manager choice and the user. Views bind to
 * it, and every setter stores the value and raises a change notice carrying the property name,
 * unchanged values included. It has the same address and manager properties as PrintAuftrag, but
 * it points to a Lieferant instead of a Kunde.
 */
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    /// <summary>
    /// Klasse für das Drucken von Materialbeistellungen.
    /// </summary>
    public class PrintMaterialbeistellung : Materialbeistellung, ICompanyInfo, IUserInfo
    {
        #region Felder

        private FirmenInfo _Firma;
        private Lieferant _Lieferant;
        private FirmenInfoFeldCollection _FirmaZusatzinfos;
        private Ansprechpartner _Ansprechpartner;
        /// <summary>
        /// Typed as the base Auftrag, so any order object, a PrintAuftrag included, can be
        /// assigned.
        /// </summary>
        private Auftrag _Auftrag;
        private string _AddressString;
        private User _SelectedCEO;
        /// <summary>
        /// Kept apart from AddressString: assigning the address text does not set this flag.
        /// </summary>
        private bool _AddressStringWasChanged;
        private string _SelectedCEOName;
        private List<User> _CEOs;
        private Versandart _Versandart;
        private User _User;

        #endregion

        #region Properties

        /// <summary>
        /// Free-text address, stored as given; nothing here builds it from Lieferant or
        /// Ansprechpartner.
        /// </summary>
        public string AddressString
        {
            get { return _AddressString; }
            set
            {
                _AddressString = value;
                RaisePropertyChanged("AddressString");
            }
        }
        public bool AddressStringWasChanged
        {
            get { return _AddressStringWasChanged; }
            set
            {
                _AddressStringWasChanged = value;
                RaisePropertyChanged("AddressStringWasChanged");
            }
        }
        public Ansprechpartner Ansprechpartner
        {
            get { return _Ansprechpartner; }
            set
            {
                _Ansprechpartner = value;
                RaisePropertyChanged("Ansprechpartner");
            }
        }
        public Auftrag Auftrag
        {
            get { return _Auftrag; }
            set
            {
                _Auftrag = value;
                RaisePropertyChanged("Auftrag");
            }
        }
        public List<User> CEOs
        {
            get
            {
                // Created on first read, so bindings get an empty list instead of null; a null
                // assigned later is swapped for a new empty list on the next read, with no change
                // notice.
                if (_CEOs == null)
                {
                    _CEOs = new List<User>();
                }
                return _CEOs;
            }
            set
            {
                _CEOs = value;
                RaisePropertyChanged("CEOs");
            }
        }
        public FirmenInfo Firma
        {
            get { return _Firma; }
            set
            {
                _Firma = value;
                RaisePropertyChanged("Firma");
            }
        }
        public FirmenInfoFeldCollection FirmaZusatzinfos
        {
            get { return _FirmaZusatzinfos; }
            set
            {
                _FirmaZusatzinfos = value;
                RaisePropertyChanged("FirmaZusatzinfos");
            }
        }
        public Lieferant Lieferant
        {
            get { return _Lieferant; }
            set
            {
                _Lieferant = value;
                RaisePropertyChanged("Lieferant");
            }
        }
        public User SelectedCEO
        {
            get { return _SelectedCEO; }
            set
            {
                _SelectedCEO = value;
                RaisePropertyChanged("SelectedCEO");
            }
        }
        /// <summary>
        /// Independent of SelectedCEO; neither setter touches the other value.
        /// </summary>
        public string SelectedCEOName
        {
            get { return _SelectedCEOName; }
            set
            {
                _SelectedCEOName = value;
                RaisePropertyChanged("SelectedCEOName");
            }
        }
        public User User
        {
            get { return _User; }
            set
            {
                _User = value;
                RaisePropertyChanged("User");
            }
        }
        public Versandart Versandart
        {
            get { return _Versandart; }
            set
            {
                _Versandart = value;
                RaisePropertyChanged("Versandart");
            }
        }
        #endregion
    }
}
