/*
 * Six double values named Zuschalg, each for one cost kind, plus a nullable decimal
 * KostenArbeitsstunde that can be left unset.
 */
namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public interface IKalkulationszuschlag
    {
        double ZuschalgMaterial { get; set; }
        double ZuschalgFremdleistungen { get; set; }
        double ZuschalgLohn { get; set; }
        double ZuschalgSontigeKosten { get; set; }
        double ZuschalgBezugskosten { get; set; }
        double ZuschalgVerpackung { get; set; }
        decimal? KostenArbeitsstunde { get; set; }
    }
}
