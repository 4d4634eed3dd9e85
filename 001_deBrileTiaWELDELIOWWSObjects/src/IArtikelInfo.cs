/*
 * Three settable article strings, added on top of the IMappable contract from the Core mapper
 * namespace.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public interface IArtikelInfo: IMappable
    {
        string ArtikelBezeichnung { get; set; }
        string ArtikelTeilekennzeichnung { get; set; }
        string ArtikelVersorgungsnumer { get; set; }
    }
}
