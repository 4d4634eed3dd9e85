/*
 * Holds company data for ICompanyInfo as bindable properties: the company, its extra info fields,
 * a CEO list, and the selected CEO with a name. Every setter stores the value and raises
 * PropertyChanged, with no equality check, so setting the same value again still notifies
 * bindings.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using de.BrileTia.WELDELIO.WWS.Printing.PrintObjects;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.GUI
{
    class SimpleCompanyInfo : NotifyBase, ICompanyInfo
    {
        #region ICompanyInfo

        private List<User> _CEOs;
        public List<User> CEOs
        {
            // Creates an empty list on first read, so callers never get null from it. If null is
            // assigned, the next read replaces it with a new empty list without raising a
            // notification.
            get
            {
                if (_CEOs == null)
                    _CEOs = new List<User>();

                return _CEOs;
            }
            set
            {
                _CEOs = value;
                RaisePropertyChanged("CEOs");
            }
        }

        private FirmenInfo _Firma;
        public FirmenInfo Firma
        {
            get { return _Firma; }
            set
            {
                _Firma = value;
                RaisePropertyChanged("Firma");
            }
        }

        private FirmenInfoFeldCollection _FirmaZusatzinfos;
        public FirmenInfoFeldCollection FirmaZusatzinfos
        {
            get { return _FirmaZusatzinfos; }
            set
            {
                _FirmaZusatzinfos = value;
                RaisePropertyChanged("FirmaZusatzinfos");
            }
        }

        private User _SelectedCEO;
        public User SelectedCEO
        {
            get { return _SelectedCEO; }
            set
            {
                _SelectedCEO = value;
                RaisePropertyChanged("SelectedCEO");
            }
        }

        private string _SelectedCEOName;
        public string SelectedCEOName
        {
            get { return _SelectedCEOName; }
            set
            {
                _SelectedCEOName = value;
                RaisePropertyChanged("SelectedCEOName");
            }
        }
        #endregion ICompanyInfo
    }
}
