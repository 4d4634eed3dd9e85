using System.Windows.Input;
using de.BrileTia.Core.UI;
using de.BrileTia.WELDELIO.WWS.Objects;

namespace de.BrileTia.WELDELIO.WWS.GUI.Playground
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class CalculationViewModel : NotifyBase, IHaveCalculationWithTradeCalculation
    {
        private RelayICommand _ClearCommand;
        private CalculationWithTradeCalculation _Kalkulation;

        /// <summary>
        /// Gets the clear command.
        /// </summary>
        public ICommand ClearCommand
        {
            get
            {
                if (_ClearCommand == null)
                    _ClearCommand = new RelayICommand(p =>
                    {
                        // Clearing only drops the instance; the next read of Kalkulation builds a
                        // fresh one with default values.
                        Kalkulation = null;
                    });
                return _ClearCommand;
            }
        }

        /// <summary>
        /// Gets or sets the Kalkulation object.
        /// </summary>
        /// <value>The Kalkulation object.</value>
        public CalculationWithTradeCalculation Kalkulation
        {
            get
            {
                if (_Kalkulation == null)
                {
                    // Assigned to the field before SetDefaultValues runs, so reads of Kalkulation
                    // made during that call get this instance and do not recurse.
                    _Kalkulation = new CalculationWithTradeCalculation(this);
                    this.SetDefaultValues();
                }
                return _Kalkulation;
            }
            private set
            {
                _Kalkulation = value;
                RaisePropertyChanged(nameof(Kalkulation));
            }
        }

        /// <summary>
        /// Gets the kalkulation id, which is always null; assigned values are ignored.
        /// </summary>
        /// <value>The kalkulation id.</value>
        public long? KalkulationID
        {
            get => null;
            set { }
        }

        de.BrileTia.WELDELIO.WWS.Objects.Calculation IHaveCalculation.Kalkulation => Kalkulation;
    }
}
