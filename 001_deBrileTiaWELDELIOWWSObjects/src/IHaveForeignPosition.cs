/*
 * Exposes the settable string Fremdposition for types that carry one.
 */
namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public interface IHaveForeignPosition
    {
        string Fremdposition { get; set; }
    }
}
