/*
 * Exposes the packaging level as a free settable string rather than an enum.
 */
namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public interface IHaveVerpackungsstufe
    {
        string Verpackungsstufe { get; set; }
    }
}
