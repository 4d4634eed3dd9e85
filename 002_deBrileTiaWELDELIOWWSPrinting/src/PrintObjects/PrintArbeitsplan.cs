/*
 * Carries the data for printing a work plan: a PrintAuftrag and one of its positions, company info
 * and extra company fields, the user, and a list of managers with one selected. Views bind to it,
 * and each setter stores its value and raises a change notice with the property name, even when
 * the value is unchanged. PrintHeaderOnly drives the derived ArbeitsplanBodyVisibility, so its
 * setter sends both notices together.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using System.Collections.Generic;
using System.Windows;

namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    /// <summary>
    /// Klasse für das Drucken von Arbeitsplänen.
    /// </summary>
    public class PrintArbeitsplan : NotifyBase, ICompanyInfo, IUserInfo
    {
        #region Felder

        private FirmenInfo _Firma;
        private FirmenInfoFeldCollection _FirmaZusatzinfos;
        private User _SelectedCEO;
        private string _SelectedCEOName;
        private List<User> _CEOs;
        private User _User;
        private PrintAngebotAuftragPosition _Position;
        private PrintAuftrag _Auftrag;
        /// <summary>
        /// Backing flag for PrintHeaderOnly; it is false by default, so a new instance reports the
        /// body as Visible.
        /// </summary>
        private bool _PrintHeaderOnly;

        #endregion

        #region Konstruktor
        #endregion

        #region Properties

        /// <summary>
        /// Derived and read-only: false gives Visible and true gives Collapsed, which takes the
        /// body out of the layout instead of leaving empty space.
        /// </summary>
        public Visibility ArbeitsplanBodyVisibility
        {
            get
            {
                if (!_PrintHeaderOnly)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }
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
                // Created on first read, so bindings never see null; a null passed to the setter
                // is replaced by a fresh empty list on the next read, and that creation raises no
                // change notice.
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
        /// <summary>
        /// Gibt an, ob nur der Header des Arbeitsplanes rausgedruckt werden soll.
        /// </summary>
        public bool PrintHeaderOnly
        {
            get { return _PrintHeaderOnly; }
            set
            {
                _PrintHeaderOnly = value;
                RaisePropertyChanged("PrintHeaderOnly");
                // ArbeitsplanBodyVisibility has no setter of its own, so this notice is the only
                // way its bindings learn that it changed.
                RaisePropertyChanged("ArbeitsplanBodyVisibility");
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
        /// Stored separately from SelectedCEO; setting one does not update the other.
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

        #endregion
    }
}
