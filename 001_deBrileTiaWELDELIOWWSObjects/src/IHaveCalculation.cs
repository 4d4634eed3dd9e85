/*
 * Gives read-only access to a Calculation; the interface offers no setter.
 */
namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public interface IHaveCalculation
    {
        Calculation Kalkulation { get; }
    }
}
