/*
 * Text block print model that holds an ordered, observable list of text modules plus the company
 * and user data used when printing them. PrintTextBausteine adds that data and keeps a reference
 * to another view model given at construction. TextBausteinBlock owns the module list and wires an
 * attached command object back to itself.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Objects;
using de.BrileTia.WELDELIO.WWS.Objects.Permissions;


namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    public class PrintTextBausteine : TextBausteinBlock, ICompanyInfo, IUserInfo
    {
        /// <summary>
        /// The other view model is fixed here, because OtherVM has no setter.
        /// </summary>
        public PrintTextBausteine(INotifyPropertyChanged otherVM)
        {
            OtherVM = otherVM;
        }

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

        /// <summary>
        /// Get-only, so it can be set only by the constructor.
        /// </summary>
        public INotifyPropertyChanged OtherVM { get; }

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
    }

    public class TextBausteinBlock : NotifyBase
    {
        public TextBausteinBlock()
        {

        }

        /// <summary>
        /// Copies the given modules in argument order and skips null entries. For example, passing
        /// a, null, b yields a list with a and b.
        /// </summary>
        public TextBausteinBlock(params ITextbaustein[] defailts)
        {
            Bausteine = new ObservableCollection<ITextbaustein>();
            foreach (var i in defailts)
                if (i != null)
                {
                    Bausteine.Add(i);
                }
        }

        private ObservableCollection<ITextbaustein> _Bausteine;
        public ObservableCollection<ITextbaustein> Bausteine
        {
            get
            {
                // Lets the parameterless constructor leave the list unset while still never
                // handing null to callers; creating it here raises no notification.
                if (_Bausteine == null) { _Bausteine = new ObservableCollection<ITextbaustein>(); }

                return _Bausteine;
            }
            set { _Bausteine = value; RaisePropertyChanged(); }
        }

        private PrintTextBausteinCommandsBase _SteuerungsCommands;
        public PrintTextBausteinCommandsBase SteuerungsCommands
        {
            get { return _SteuerungsCommands; }
            set
            {
                _SteuerungsCommands = value;
                // A non-null command object gets a back-reference to this block, so its commands
                // act on this instance. Assigning null only clears the field.
                if (_SteuerungsCommands != null)
                {
                    _SteuerungsCommands.PrintTextBausteineReference = this;
                }

                RaisePropertyChanged();
            }
        }
    }
}
