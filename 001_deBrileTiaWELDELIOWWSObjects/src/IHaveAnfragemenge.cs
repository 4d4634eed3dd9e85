/*
 * Exposes Anfragemenge as a nullable int, so it can be unset rather than zero.
 */
namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public interface IHaveAnfragemenge
    {
        int? Anfragemenge { get; set; }
    }
}
