/*
 * Holds the print data for a request sent to a supplier and for the offer/order positions printed
 * with it. PrintLieferantenanfage derives from Lieferant and adds the sender company, signing user
 * and CEO choice, contact person, cover letter and related offer or order. It also adds an address
 * whose printable text is taken from Adresse.FullAddress on demand, unless a caller has written
 * its own text. Replacing Adresse clears that text so the next read follows the new address.
 * PrintAngebotAuftragPosition adds an article, total costs, a Mengeneinheit and a total-cost flag
 * to a position.
 */
using de.BrileTia.Core.Mapper;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    public class PrintLieferantenanfage : Lieferant, ICompanyInfo, IUserInfo, IHaveTextBausteinBlock
    {
        private PersonenAdresse _Adresse;

        private AngebotAuftragBase _AngebotAuftrag;

        private string _Anschreiben;

        private bool _AnschreibenWasChanged;

        private Ansprechpartner _Ansprechpartner;

        private List<User> _CEOs;

        private FirmenInfo _Firma;

        private FirmenInfoFeldCollection _FirmaZusatzinfos;

        /// <summary>
        /// This caches the printed address text. A null, empty or whitespace value means the next
        /// read takes the text from Adresse again.
        /// </summary>
        private string _FullAdresseText;

        private User _SelectedCEO;

        private string _SelectedCEOName;

        private TextBausteinBlock _TextBausteinBlock;

        private User _User;

        public PersonenAdresse Adresse
        {
            get
            {
                return _Adresse;
            }
            set
            {
                _Adresse = value;
                RaisePropertyChanged();
                // Assigning null here drops any hand-edited or cached text and raises a
                // notification for FullAdresseText too. The clear happens only after the Adresse
                // notification call returns, so code run inside that call that reads
                // FullAdresseText still gets the previous address text.
                FullAdresseText = null;
            }
        }

        public AngebotAuftragBase AngebotAuftrag
        {
            get
            {
                return _AngebotAuftrag;
            }
            set
            {
                _AngebotAuftrag = value;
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
        /// The Anschreiben setter never sets this flag, so an edit to the letter text has to be
        /// flagged here explicitly.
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
        /// A null list is replaced by a new empty one on the next read, so the getter never returns
        /// null. That replacement raises no notification.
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

        public string FullAdresseText
        {
            get
            {
                // The text is filled only when the cache is blank and an address exists. For
                // example, after Adresse is set the cache is null, so the first read copies
                // Adresse.FullAddress and keeps it. If a caller then writes its own text, that
                // text stays until Adresse is replaced, or until it is set to null or whitespace,
                // which makes the next read derive it again. With no Adresse, the stored blank
                // value is returned as it is, and the copy made here raises no notification.
                if ( string.IsNullOrWhiteSpace(_FullAdresseText) && !( Adresse is null ))
                {
                    _FullAdresseText = Adresse.FullAddress;
                }
                return _FullAdresseText;
            }
            set
            {
                _FullAdresseText = value;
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
        /// This property is get-only. The block is created on the first read from eight fixed
        /// entries that depend on no other property, and the same block is returned on every later
        /// read.
        /// </summary>
        public TextBausteinBlock TextBausteinBlock
        {
            get
            {
                if ( _TextBausteinBlock is null)
                {
                    _TextBausteinBlock = new TextBausteinBlock(new ITextbaustein[] {new Textbaustein{Bezeichnung="Preisstellung",Text="Festpreis frei Musterstadt\r\nBearbeitung gem.Zeichnung"},new Textbaustein{Bezeichnung="Kennzeichnung",Text="Mit der Versorgungsnummer oder dem Teilekennzeichen, muss dauerhaft und lesbar sein, darf den Artikel nicht beschädigen. Näheres regelt die TL A-0032."},new Textbaustein{Bezeichnung="QS-Bedingungen",Text="Werksbescheinigungen nach DIN EN 10204.2.1, bei vergüteten Werkstoffen ist ein 3.1 Zeugnis erforderlich. Elastomere dürfen max. vier Quartale alt sein. Ohne Güteprüfung incl. Messprotokoll."},new Textbaustein{Bezeichnung="Verpackung",Text="Handelsüblich bzw. gem. Vorgaben"},new Textbaustein{Bezeichnung="Lieferzeit",Text="Im Auftragsfall sind die angegebenen Liefertermine einzuhalten. Bei verspäteter Lieferung kann dem Lieferant eine Vertragsstrafe berechnet werden. Diese beträgt für jede vollendete Woche 0,5% des Wertes, der in Verzug geratenen Lieferung, höchstens jedoch 1,5% des Gesamtauftragswertes."},new Textbaustein{Bezeichnung="Angebotsbindefrist",Text="120 Tage"},new Textbaustein{Bezeichnung="Zahlungsbedingungen",Text="14 Tage nach Lieferung 2% Skonto\r\n30 Tage nach Lieferung netto"},new Textbaustein{Bezeichnung="AGB",Text="Es gelten die allgemeinen Geschäftsbedingungen und Einkaufsbedingungen der Musterfirma Teilehandel KG. In Anlehnung an die Beschaffungsbedingungen des öffentlichen Auftraggebers."}} );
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
    /// Position row used for printing: each extra value is stored as given, with change
    /// notification, and nothing here computes one from another.
    /// </summary>
    public class PrintAngebotAuftragPosition : AngebotAuftragPosition, IHaveGesamtKosten, IHaveCalculation
    {
        private Artikel _Artikel;

        private GesamtKosten _GesamtKosten;

        private bool _IsTotalCostItem;

        private Mengeneinheit _Mengeneinheit;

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

        /// <summary>
        /// This plain flag is set by the caller; this class never sets it itself.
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

        public Mengeneinheit Mengeneinheit
        {
            get
            {
                return _Mengeneinheit;
            }
            set
            {
                _Mengeneinheit = value;
                RaisePropertyChanged();
            }
        }
    }
}
