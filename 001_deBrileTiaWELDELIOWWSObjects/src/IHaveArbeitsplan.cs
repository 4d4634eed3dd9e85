/*
 * Eleven settable strings, one per Arbeitsplan section, added to the IMappable contract.
 */
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public interface IHaveArbeitsplan: IMappable
    {
        string ArbeitsplanAnlagen { get; set; }
        string ArbeitsplanBeschaffung { get; set; }
        string ArbeitsplanBesonderePruefung { get; set; }
        string ArbeitsplanDemontageMontage { get; set; }
        string ArbeitsplanEndpruefung { get; set; }
        string ArbeitsplanKennzeichnung { get; set; }
        string ArbeitsplanOberflaeche { get; set; }
        /// <summary>
        /// The name contains ß; any lookup of this property by its name string must use the ß as
        /// written.
        /// </summary>
        string ArbeitsplanSchweißenBearbeiten { get; set; }
        string ArbeitsplanSonstiges { get; set; }
        string ArbeitsplanVersand { get; set; }
        string ArbeitsplanWareneingangspruefung { get; set; }
    }
}
