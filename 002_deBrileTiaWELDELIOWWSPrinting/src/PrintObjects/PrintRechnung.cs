/*
 * Print model for an invoice that adds to the base invoice its linked order, customer, contact,
 * company data, VAT rate, payment terms and users. It also holds an editable address and
 * cover-letter text, each with a changed flag. Each setter raises a property-changed notification
 * for bound print views.
 */
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using de.BrileTia.WELDELIO.WWS.Objects;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    public class PrintRechnung : Rechnung, ICompanyInfo, IUserInfo
    {
        private string _AddressString;
        public string AddressString
        {
            get { return _AddressString; }
            set { _AddressString = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Not touched by the AddressString setter, so code that edits the address text must set
        /// this flag on its own.
        /// </summary>
        private bool _AddressStringWasChanged;
        public bool AddressStringWasChanged
        {
            get { return _AddressStringWasChanged; }
            set { _AddressStringWasChanged = value; RaisePropertyChanged(); }
        }

        private string _Anschreiben;
        public string Anschreiben
        {
            get { return _Anschreiben; }
            set { _Anschreiben = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Not touched by the Anschreiben setter, so the edit and the flag must be updated together
        /// by the caller.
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
        /// Created empty on first read, so templates can iterate it without a null check. That
        /// creation raises no notification; only assigning a new list does.
        /// </summary>
        private List<User> _CEOs;
        public List<User> CEOs
        {
            get { if (_CEOs == null) { _CEOs = new List<User>(); } return _CEOs; }
            set { _CEOs = value; RaisePropertyChanged(); }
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
        /// Holds only the rate object; this class computes no tax amounts from it.
        /// </summary>
        private MwStSatz _MwSt;
        public MwStSatz MwSt
        {
            get { return _MwSt; }
            set { _MwSt = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Name and user object are stored independently, so changing the selected user does not
        /// update SelectedCEOName.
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

        private ZahlungsBedingung _ZahlungsBedingung;
        public ZahlungsBedingung ZahlungsBedingung
        {
            get { return _ZahlungsBedingung; }
            set { _ZahlungsBedingung = value; RaisePropertyChanged(); }
        }

    }
}
