/*
 * Exposes a settable IAdresse for any type that has one.
 */
namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public interface IHaveAddress
    {
        IAdresse Adresse { get; set; }
    }
}
