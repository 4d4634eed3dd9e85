/*
 * Print model for a delivery note that adds linked records to the base delivery note: offer,
 * order, customer, contact person, company data, users and shipping method. It also carries
 * editable recipient and cover-letter texts. Every property setter raises a change notification so
 * bound print views refresh.
 */
using System.Collections.Generic;
using de.BrileTia.Core.Mapper;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;

namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    public class PrintLieferschein : Lieferschein, ICompanyInfo, IUserInfo
    {
        private Angebot _Angebot;
        public Angebot Angebot
        {
            get { return _Angebot; }
            set { _Angebot = value; RaisePropertyChanged(); }
        }

        private string _Anschreiben;
        public string Anschreiben
        {
            get { return _Anschreiben; }
            set { _Anschreiben = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Stored separately from Anschreiben and never set by the text setter, so whoever edits
        /// the text must raise this flag on their own.
        /// </summary>
        private bool _AnschreibenWasChanged;
        public bool AnschreibenWasChanged
        {
            get { return _AnschreibenWasChanged; }
            set { _AnschreibenWasChanged = value; RaisePropertyChanged(); }
        }

        private Ansprechpartner _Ansprechpartner;
        public Ansprechpartner Ansprechpartner
        {
            get { return _Ansprechpartner; }
            set { _Ansprechpartner = value; RaisePropertyChanged(); }
        }

        private Auftrag _Auftrag;
        public Auftrag Auftrag
        {
            get { return _Auftrag; }
            set { _Auftrag = value; RaisePropertyChanged(); }
        }


        /// <summary>
        /// The getter creates an empty list on first read, so callers never get null unless null is
        /// assigned explicitly. Creating the list this way raises no change notification.
        /// </summary>
        private List<User> _CEOs;
        public List<User> CEOs
        {
            get { if (_CEOs == null) { _CEOs = new List<User>(); } return _CEOs; }
            set { _CEOs = value; RaisePropertyChanged(); }
        }

        private string _EmpfaengerString;
        public string EmpfaengerString
        {
            get { return _EmpfaengerString; }
            set { _EmpfaengerString = value; RaisePropertyChanged(); }
        }
        
        /// <summary>
        /// This class keeps the flag independent of EmpfaengerString; setting the string leaves it
        /// unchanged.
        /// </summary>
        private bool _EmpfaengerStringWasChanged;
        public bool EmpfaengerStringWasChanged
        {
            get { return _EmpfaengerStringWasChanged; }
            set { _EmpfaengerStringWasChanged = value; RaisePropertyChanged(); }
        }

        private FirmenInfo _Firma;
        public FirmenInfo Firma
        {
            get { return _Firma; }
            set { _Firma = value; RaisePropertyChanged(); }
        }

        private FirmenInfoFeldCollection _FirmaZusatzinfos;
        public FirmenInfoFeldCollection FirmaZusatzinfos
        {
            get { return _FirmaZusatzinfos; }
            set { _FirmaZusatzinfos = value; RaisePropertyChanged(); }
        }

        private Kunde _Kunde;
        public Kunde Kunde
        {
            get { return _Kunde; }
            set { _Kunde = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// SelectedCEO and SelectedCEOName are separate fields, and nothing here keeps them in
        /// sync.
        /// </summary>
        private User _SelectedCEO;
        public User SelectedCEO
        {
            get { return _SelectedCEO; }
            set { _SelectedCEO = value; RaisePropertyChanged(); }
        }

        private string _SelectedCEOName;
        public string SelectedCEOName
        {
            get { return _SelectedCEOName; }
            set { _SelectedCEOName = value; RaisePropertyChanged(); }
        }

        private User _User;
        public User User
        {
            get { return _User; }
            set { _User = value; RaisePropertyChanged(); }
        }

        private Versandart _Versandart;
        public Versandart Versandart
        {
            get { return _Versandart; }
            set { _Versandart = value; RaisePropertyChanged(); }
        }

    }
}
