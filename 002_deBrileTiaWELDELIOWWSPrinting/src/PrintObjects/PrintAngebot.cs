/*
 * Carries what one printed offer needs beyond the Angebot it extends: the sender company and its
 * extra fields, the signing user and CEO choice, the customer, contact person and shipping method,
 * an editable address and cover-letter text with their change flags, and a fixed block of standard
 * terms. Each setter stores the value and then calls RaisePropertyChanged. Two getters build their
 * value lazily. CEOs returns an empty list instead of null. TextBausteinBlock is assembled once
 * from Versandart and fixed texts, so Versandart must be set before that block is first read.
 */
using de.BrileTia.Core.Mapper;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    public class PrintAngebot : Angebot, ICompanyInfo, IUserInfo, IHaveTextBausteinBlock
    {
        private string _AddressString;

        private bool _AddressStringWasChanged;

        private string _Anschreiben;

        private bool _AnschreibenWasChanged;

        private Ansprechpartner _Ansprechpartner;

        private List<User> _CEOs;

        private FirmenInfo _Firma;

        private FirmenInfoFeldCollection _FirmaZusatzinfos;

        private Kunde _Kunde;

        private User _SelectedCEO;

        private string _SelectedCEOName;

        private TextBausteinBlock _TextBausteinBlock;

        private User _User;

        private Versandart _Versandart;

        public string AddressString
        {
            get
            {
                return _AddressString;
            }
            set
            {
                _AddressString = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// This is a plain flag. The AddressString setter does not set it, so whoever edits the
        /// address text must also set this flag to record the edit.
        /// </summary>
        public bool AddressStringWasChanged
        {
            get
            {
                return _AddressStringWasChanged;
            }
            set
            {
                _AddressStringWasChanged = value;
                RaisePropertyChanged();
            }
        }

        public string Anschreiben
        {
            get
            {
                return _Anschreiben;
            }
            set
            {
                _Anschreiben = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// This is kept apart from Anschreiben in the same way, because the Anschreiben setter
        /// leaves this flag untouched.
        /// </summary>
        public bool AnschreibenWasChanged
        {
            get
            {
                return _AnschreibenWasChanged;
            }
            set
            {
                _AnschreibenWasChanged = value;
                RaisePropertyChanged();
            }
        }

        public Ansprechpartner Ansprechpartner
        {
            get
            {
                return _Ansprechpartner;
            }
            set
            {
                _Ansprechpartner = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The getter never returns null. A missing list, including one cleared by assigning null,
        /// is replaced on the next read by a new empty list, and that replacement raises no change
        /// notification.
        /// </summary>
        public List<User> CEOs
        {
            get
            {
                if (_CEOs == null)
                {
                    _CEOs = new List<User>();
                }
                return _CEOs;
            }
            set
            {
                _CEOs = value;
                RaisePropertyChanged();
            }
        }

        public FirmenInfo Firma
        {
            get
            {
                return _Firma;
            }
            set
            {
                _Firma = value;
                RaisePropertyChanged();
            }
        }

        public FirmenInfoFeldCollection FirmaZusatzinfos
        {
            get
            {
                return _FirmaZusatzinfos;
            }
            set
            {
                _FirmaZusatzinfos = value;
                RaisePropertyChanged();
            }
        }

        public Kunde Kunde
        {
            get
            {
                return _Kunde;
            }
            set
            {
                _Kunde = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// A new instance shows prices until a caller sets this to false.
        /// </summary>
        private bool _PreiseAnzeigen = true;

        public bool PreiseAnzeigen
        {
            get
            {
                return _PreiseAnzeigen;
            }
            set
            {
                _PreiseAnzeigen = value;
                RaisePropertyChanged();
            }
        }

        public User SelectedCEO
        {
            get
            {
                return _SelectedCEO;
            }
            set
            {
                _SelectedCEO = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// This is stored independently of SelectedCEO: setting either one does not update the
        /// other, so a caller that changes the CEO must set both.
        /// </summary>
        public string SelectedCEOName
        {
            get
            {
                return _SelectedCEOName;
            }
            set
            {
                _SelectedCEOName = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// This property has no setter. The block is built on the first read and the same instance
        /// is returned afterwards, so changing Versandart after that first read does not change the
        /// printed terms.
        /// </summary>
        public TextBausteinBlock TextBausteinBlock
        {
            get
            {
                if ( _TextBausteinBlock is null)
                {
                    // The array always has five slots. The delivery entry copies
                    // Versandart.Bezeichnung at this moment, and if Versandart is still null that
                    // first slot holds null instead of an entry. The other four are fixed texts
                    // for price validity, price binding, payment terms and general terms.
                    _TextBausteinBlock = new TextBausteinBlock(new ITextbaustein[] {Versandart is null ? null :new Textbaustein{Bezeichnung="Lieferung / Delivery:",Text=Versandart.Bezeichnung},new Textbaustein{Bezeichnung="Preisgültigkeit",Text="Bei Gesamtabnahme der Positionen in voller Stückzahl."},new Textbaustein{Bezeichnung="Preisbindung",Text="90 Tage"},new Textbaustein{Bezeichnung="Zahlungsbedingungen",Text="30 Tage netto"},new Textbaustein{Bezeichnung="AGB",Text="Es gelten die allgemeinen Geschäftsbedingungen der Musterfirma Teilehandel KG auf Grundlage der Beschaffungsbedingungen des öffentlichen Auftraggebers.(Vol A/Vol B)\r\n\r\nDiese Artikel unterliegen der Ausfuhrgenehmigungspflicht."}} );
                }
                return _TextBausteinBlock;
            }
        }

        public User User
        {
            get
            {
                return _User;
            }
            set
            {
                _User = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Set this before TextBausteinBlock is first read; otherwise the delivery line stays
        /// missing from the cached block.
        /// </summary>
        public Versandart Versandart
        {
            get
            {
                return _Versandart;
            }
            set
            {
                _Versandart = value;
                RaisePropertyChanged();
            }
        }
    }

}
