/*
 * Adds to a bill-of-materials article the company data shown on its printout: company info, extra
 * company fields and a list of managers with one selected. It inherits the article data and the
 * IsMainItem flag from PrintStuecklisteArtikel and implements ICompanyInfo. Unlike most print
 * objects here, it has no User property and does not implement IUserInfo. Setters raise change
 * notices by property name.
 */
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;
using System.Collections.Generic;

namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    /// <summary>
    /// Klasse für das Drucken von Stücklisten.
    /// </summary>
    public class PrintStueckliste : PrintStuecklisteArtikel, ICompanyInfo
    {
        #region Felder

        private FirmenInfo _Firma;
        private FirmenInfoFeldCollection _FirmaZusatzinfos;
        private User _SelectedCEO;
        private string _SelectedCEOName;
        private List<User> _CEOs;

        #endregion

        #region Properties

        public List<User> CEOs
        {
            get
            {
                // Lazy: the first read creates an empty list, and a null set later is replaced on
                // the next read without a change notice.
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
        public User SelectedCEO
        {
            get { return _SelectedCEO; }
            set
            {
                _SelectedCEO = value;
                RaisePropertyChanged("SelectedCEO");
            }
        }
        public string SelectedCEOName
        {
            get { return _SelectedCEOName; }
            set
            {
                _SelectedCEOName = value;
                RaisePropertyChanged("SelectedCEOName");
            }
        }

        #endregion
    }
}
