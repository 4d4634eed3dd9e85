/*
 * Lets an implementer expose its calculation sum results as a view model.
 */
namespace de.BrileTia.WELDELIO.WWS.GUI.Auswertungen
{
    internal interface IHaveCalculationSum
    {
        ICalculationSumResultViewModel SumResults { get; }
    }
}
