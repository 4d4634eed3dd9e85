/*
 * Collects the data for printing a delivery note for a position: the PrintAuftrag, the position,
 * company info and extra company fields, the user, a manager list with one selected, and text
 * modules. Views bind to it, and each setter stores its value and raises a change notice with the
 * property name, even when the value is unchanged. It derives from NotifyBase rather than from the
 * order, so order data is reached through Auftrag.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    public class PrintWarenbegleitschein : NotifyBase, ICompanyInfo, IUserInfo
    {
        #region Felder

        private PrintAngebotAuftragPosition _Position;
        private PrintAuftrag _Auftrag;
        private FirmenInfo _Firma;
        private FirmenInfoFeldCollection _FirmaZusatzinfos;
        private User _SelectedCEO;
        private string _SelectedCEOName;
        private List<User> _CEOs;
        private User _User;

        #endregion

        #region Konstruktor
        #endregion

        #region Properties

        public PrintAuftrag Auftrag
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
                // The first read creates an empty list, so bindings never get null; a null set
                // later is swapped for a new list on the next read without a change notice.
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
        public PrintAngebotAuftragPosition Position
        {
            get { return _Position; }
            set
            {
                _Position = value;
                RaisePropertyChanged("Position");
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
        /// Separate from SelectedCEO; setting one leaves the other unchanged.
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

        /// <summary>
        /// Plain auto-property: it starts as null and raises no change notice, so replacing it
        /// after binding does not refresh bound views.
        /// </summary>
        public List<Textbaustein> Textbausteine { get; set; }

        #endregion
    }
}
