/*
 * Exposes a non-nullable long ArtikelID, so every implementer holds a number.
 */
namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public interface IHaveArtikelID
    {
        long ArtikelID { get; set; }
    }
}
