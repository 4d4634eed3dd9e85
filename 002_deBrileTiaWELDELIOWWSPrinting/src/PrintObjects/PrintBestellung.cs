/*
 * Holds the print data for a purchase order and for its position rows. PrintBestellung extends
 * Bestellung with the sender company, signing user and CEO choice, the supplier, the linked
 * Auftrag, editable address and cover-letter texts with their change flags, a lazily created map
 * of supplier offers, and a fixed block of order terms. PrintBestllungPosition extends
 * BestellungPosition with the article, the linked offer/order position, total costs, quality test
 * and supplier request for each row. Every setter stores its value and then calls
 * RaisePropertyChanged. The get-only members create their value on first read and keep it.
 */
using de.BrileTia.Core.Mapper;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    public class PrintBestellung : Bestellung, ICompanyInfo, IUserInfo, IHaveTextBausteinBlock
    {
        private string _AddressString;

        private bool _AddressStringWasChanged;

        private string _Anschreiben;

        private bool _AnschreibenWasChanged;

        private Auftrag _Auftrag;

        private List<User> _CEOs;

        private FirmenInfo _Firma;

        private FirmenInfoFeldCollection _FirmaZusatzinfos;

        private Lieferant _Lieferant;

        private ConcurrentDictionary<string , DateTime?> _LieferantAngebote;

        private User _SelectedCEO;

        private string _SelectedCEOName;

        private TextBausteinBlock _TextBausteinBlock;

        private User _User;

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
        /// The AddressString setter does not touch this flag, so the caller that edits the address
        /// text sets it as well.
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
        /// The Anschreiben setter does not set this flag either; it only changes when assigned
        /// directly.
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

        public Auftrag Auftrag
        {
            get
            {
                return _Auftrag;
            }
            set
            {
                _Auftrag = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// A null list, whether never set or assigned as null, is replaced by a new empty list on
        /// the next read, so readers can iterate without a null check.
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

        public Lieferant Lieferant
        {
            get
            {
                return _Lieferant;
            }
            set
            {
                _Lieferant = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// This property is get-only and created on first read, so it is never null. Callers fill
        /// it in place, and adding or removing entries raises no property change. Each string key
        /// maps to an optional date, so a key can be present with a null date.
        /// </summary>
        public ConcurrentDictionary<string , DateTime?> LieferantAngebote
        {
            get
            {
                if ( _LieferantAngebote is null)
                {
                    _LieferantAngebote = new ConcurrentDictionary<string , DateTime? >();
                }
                return _LieferantAngebote;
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
        /// This is kept separately from SelectedCEO; assigning one leaves the other unchanged.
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
        /// The block is built once, on first read, from eight fixed entries that depend on no other
        /// property. Every order therefore gets the same terms, and later reads return the cached
        /// block.
        /// </summary>
        public TextBausteinBlock TextBausteinBlock
        {
            get
            {
                if ( _TextBausteinBlock is null)
                {
                    _TextBausteinBlock = new TextBausteinBlock(new ITextbaustein[] {new Textbaustein{Bezeichnung="Preisstellung",Text="frei Haus"},new Textbaustein{Bezeichnung="Lieferzeit",Text="siehe Seite 1"},new Textbaustein{Bezeichnung="Preisstand",Text="Festpreis für die Laufdauer des \tAuftrages."},new Textbaustein{Bezeichnung="Zahlungsbedingungen",Text="14 Tage nach Lieferung 2% Skonto\r\n30 Tage nach Lieferung netto"},new Textbaustein{Bezeichnung="QS-Bedingungen",Text="3.1 Zeugnis für das Material nach vorliegender Zeichnung"},new Textbaustein{Bezeichnung="Kennzeichnung",Text="gem. gültiger TL bzw. nach Angaben in der Zeichnung"},new Textbaustein{Bezeichnung="Verpackung",Text="Handelsüblich"},new Textbaustein{Bezeichnung="AGB",Text="Es gelten die allgemeinen Geschäftsbedingungen der Musterfirma Teilehandel KG auf Grundlage der Beschaffungsbedingungen des öffentlichen Auftraggebers.(Vol A/Vol B)"}} );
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
    }

    /// <summary>
    /// Each order row keeps its extra references as plain values with change notification. Nothing
    /// here derives one from another, so the code that builds the row fills each one.
    /// </summary>
    public class PrintBestllungPosition : BestellungPosition, IHaveGesamtKosten, IHaveCalculation
    {
        private Artikel _Artikel;

        private AngebotAuftragPosition _AuftragPosition;

        private GesamtKosten _GesamtKosten;

        private Guetepruefung _Guetepruefung;

        private bool _IsTotalCostItem;

        private Lieferantenanfrage _Lieferantenanfrage;

        public Artikel Artikel
        {
            get
            {
                return _Artikel;
            }
            set
            {
                _Artikel = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The public name is AuftragAngebotPosition while the backing field is _AuftragPosition.
        /// Code that binds or maps by name must use the property name.
        /// </summary>
        public AngebotAuftragPosition AuftragAngebotPosition
        {
            get
            {
                return _AuftragPosition;
            }
            set
            {
                _AuftragPosition = value;
                RaisePropertyChanged();
            }
        }

        public GesamtKosten GesamtKosten
        {
            get
            {
                return _GesamtKosten;
            }
            set
            {
                _GesamtKosten = value;
                RaisePropertyChanged();
            }
        }

        public Guetepruefung Guetepruefung
        {
            get
            {
                return _Guetepruefung;
            }
            set
            {
                _Guetepruefung = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// This is a plain flag set by the caller; this class never derives it from GesamtKosten.
        /// </summary>
        public bool IsTotalCostItem
        {
            get
            {
                return _IsTotalCostItem;
            }
            set
            {
                _IsTotalCostItem = value;
                RaisePropertyChanged();
            }
        }

        public Lieferantenanfrage Lieferantenanfrage
        {
            get
            {
                return _Lieferantenanfrage;
            }
            set
            {
                _Lieferantenanfrage = value;
                RaisePropertyChanged();
            }
        }
    }
}
