/*
 * Extends an order with what its printout adds: company info, customer, contact, shipping type,
 * cover letter, linked offer, a free-text address, a manager choice, the user and a block of text
 * modules. Views bind to it, and each setter stores its value and raises a change notice with the
 * property name, even when the value is unchanged. PrintArbeitsplan and PrintWarenbegleitschein
 * hold an instance of it in their Auftrag property, so the same order data reaches those
 * printouts.
 */
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    /// <summary>
    /// Klasse für Auftrag ausdrucken.
    /// </summary>
    public class PrintAuftrag : Auftrag, ICompanyInfo, IUserInfo, IHaveTextBausteinBlock
    {
        #region Felder

        private FirmenInfo _Firma;
        private Kunde _Kunde;
        private FirmenInfoFeldCollection _FirmaZusatzinfos;
        private Ansprechpartner _Ansprechpartner;
        private bool _PreiseAnzeigen;
        private string _Anschreiben;
        private AngebotBase _Angebot;
        private string _AddressString;
        private User _SelectedCEO;
        /// <summary>
        /// Only changed through its own setter; assigning AddressString leaves this flag as it was.
        /// </summary>
        private bool _AddressStringWasChanged;
        private string _SelectedCEOName;
        private List<User> _CEOs;
        private Versandart _Versandart;
        private User _User;
        /// <summary>
        /// Stays null until TextBausteinBlock is first read; there is no setter, so the block
        /// cannot be swapped from outside.
        /// </summary>
        private TextBausteinBlock _TextBausteinBlock;

        #endregion

        #region Konstruktor

        #endregion

        #region Properties

        /// <summary>
        /// Free-text address, stored as given; nothing here builds it from Kunde or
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
        /// <summary>
        /// Typed as AngebotBase, so any offer subclass can be assigned.
        /// </summary>
        public AngebotBase Angebot
        {
            get { return _Angebot; }
            set
            {
                _Angebot = value;
                RaisePropertyChanged("Angebot");
            }
        }
        public string Anschreiben
        {
            get { return _Anschreiben; }
            set
            {
                _Anschreiben = value;
                RaisePropertyChanged("Anschreiben");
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
        public List<User> CEOs
        {
            get
            {
                // Created on first read, so bindings never see null; after the setter is given
                // null, the next read installs a new empty list without a change notice.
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
        public Kunde Kunde
        {
            get { return _Kunde; }
            set
            {
                _Kunde = value;
                RaisePropertyChanged("Kunde");
            }
        }
        /// <summary>
        /// Gibt an, ob Preise beim Drucken angezeigt warden sollen.
        /// </summary>
        public bool PreiseAnzeigen
        {
            // The backing value defaults to false, so a fresh instance reports that no prices are
            // shown.
            get { return _PreiseAnzeigen; }
            set
            {
                _PreiseAnzeigen = value;
                RaisePropertyChanged("PreiseAnzeigen");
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
        /// Kept apart from SelectedCEO; setting either leaves the other as it was.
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
        /// <summary>
        /// Die referenzierten Textbausteine.
        /// </summary>
        public TextBausteinBlock TextBausteinBlock
        {
            // Lazily created: the first read makes an empty TextBausteinBlock and every later read
            // returns that same instance, so modules added to it persist; no change notice is
            // raised because the instance never changes after creation.
            get
            {
                if (_TextBausteinBlock == null)
                {
                    _TextBausteinBlock = new TextBausteinBlock();
                }
                return _TextBausteinBlock;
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
