/*
 * Gives print views commands to add and remove text modules in a referenced TextBausteinBlock.
 * Subclasses supply SelectBaustein, which picks the module to add, and the reference can be set
 * only from inside this assembly. Each command is created once on first read and can run only
 * while a reference is set.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Objects;
using System.Collections.Generic;
using System.Windows.Input;

namespace de.BrileTia.WELDELIO.WWS.Printing.PrintObjects
{
    public abstract class PrintTextBausteinCommandsBase : NotifyBase
    {
        #region Felder

        private ICommand _AddBausteinCommand;
        private TextBausteinBlock _PrintTextBausteineReference;
        private ICommand _RemoveBausteinCommand;

        #endregion

        #region Methoden

        /// <summary>
        /// Returns the module to add, or null to add nothing.
        /// </summary>
        protected abstract Textbaustein SelectBaustein();
        #endregion

        #region Properties

        /// <summary>
        /// Die ICommand zum Hinzufügen von Bausteinen.
        /// </summary>
        public ICommand AddBausteinCommand
        {
            get
            {
                if (_AddBausteinCommand == null)
                {
                    _AddBausteinCommand =
                        new RelayICommand((p) => PrintTextBausteineReference != null,
                        (p) =>
                        {
                            // The module is chosen when the command runs, not when CanExecute is
                            // checked; a null result leaves the block unchanged.
                            Textbaustein baustein = SelectBaustein();
                            if (baustein != null)
                            {
                                PrintTextBausteineReference.Bausteine.Add(baustein);
                            }
                        });
                }
                return _AddBausteinCommand;
            }
        }
        /// <summary>
        /// Das Referenzierte TextbausteinBlock.
        /// </summary>
        public TextBausteinBlock PrintTextBausteineReference
        {
            get { return _PrintTextBausteineReference; }
            // Internal setter: other assemblies can read the block but not replace it, and the
            // change notice lets bindings to it refresh.
            internal set
            {
                _PrintTextBausteineReference = value;
                RaisePropertyChanged("PrintTextBausteineReference");
            }
        }
        /// <summary>
        /// Die ICommand zum Enfernen von Bausteinen.
        /// </summary>
        public ICommand RemoveBausteinCommand
        {
            get
            {
                if (_RemoveBausteinCommand == null)
                {
                    // Needs both a block and a non-null Textbaustein argument; a null argument
                    // keeps the command disabled.
                    _RemoveBausteinCommand = new RelayICommand<Textbaustein>((p) => PrintTextBausteineReference != null && p != null, (p) =>
                    {
                        PrintTextBausteineReference.Bausteine.Remove(p);
                    });
                }
                return _RemoveBausteinCommand;
            }
        }

        #endregion
    }
}
