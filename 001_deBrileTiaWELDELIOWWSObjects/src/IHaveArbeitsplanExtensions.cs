/*
 * Treats the eleven Arbeitsplan properties of IHaveArbeitsplan as one set: one method sets them
 * all to null, and the other assigns each one from a source to a target. Both methods list the
 * same eleven properties in the same order, so a new Arbeitsplan property must be added to both
 * lists, or clearing and copying will skip it.
 */
#define WWS
#define Landmaschinen


namespace de.BrileTia.WELDELIO.WWS.Objects
{
    public static class IHaveArbeitsplanExtensions
    {
        /// <summary>
        /// There is no null check, so a null receiver throws NullReferenceException on the first
        /// assignment.
        /// </summary>
        public static void ClearArbeitsplan(this IHaveArbeitsplan arbeitsplan)
        {
            arbeitsplan.ArbeitsplanBeschaffung = null;
            arbeitsplan.ArbeitsplanWareneingangspruefung = null;
            arbeitsplan.ArbeitsplanDemontageMontage = null;
            arbeitsplan.ArbeitsplanSchweißenBearbeiten = null;
            arbeitsplan.ArbeitsplanOberflaeche = null;
            arbeitsplan.ArbeitsplanSonstiges = null;
            arbeitsplan.ArbeitsplanKennzeichnung = null;
            arbeitsplan.ArbeitsplanBesonderePruefung = null;
            arbeitsplan.ArbeitsplanEndpruefung = null;
            arbeitsplan.ArbeitsplanVersand = null;
            arbeitsplan.ArbeitsplanAnlagen = null;
        }

        /// <summary>
        /// Every target property is overwritten, with null where the source holds null, so copying
        /// from a cleared source works like ClearArbeitsplan on the target; the source is only
        /// read.
        /// </summary>
        public static void CopyArbeitsplanTo(this IHaveArbeitsplan source, IHaveArbeitsplan target)
        {
            target.ArbeitsplanBeschaffung = source.ArbeitsplanBeschaffung;
            target.ArbeitsplanWareneingangspruefung = source.ArbeitsplanWareneingangspruefung;
            target.ArbeitsplanDemontageMontage = source.ArbeitsplanDemontageMontage;
            target.ArbeitsplanSchweißenBearbeiten = source.ArbeitsplanSchweißenBearbeiten;
            target.ArbeitsplanOberflaeche = source.ArbeitsplanOberflaeche;
            target.ArbeitsplanSonstiges = source.ArbeitsplanSonstiges;
            target.ArbeitsplanKennzeichnung = source.ArbeitsplanKennzeichnung;
            target.ArbeitsplanBesonderePruefung = source.ArbeitsplanBesonderePruefung;
            target.ArbeitsplanEndpruefung = source.ArbeitsplanEndpruefung;
            target.ArbeitsplanVersand = source.ArbeitsplanVersand;
            target.ArbeitsplanAnlagen = source.ArbeitsplanAnlagen;
        }
    }
}
