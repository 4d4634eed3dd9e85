/*
 * Hides Kalkulation with a CalculationWithTradeCalculation through new. Because return types must
 * match exactly, implementers need a separate member for each interface's property.
 */
using System.ComponentModel;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public interface IHaveCalculationWithTradeCalculation: IHaveCalculation, INotifyPropertyChanged
	{
        new CalculationWithTradeCalculation Kalkulation { get; }
        [NoCopy]
        long? KalkulationID { get; set; }
    }
}
